namespace StaticData.Upgrades
{
    public static class UpgradesInfo
    {

        //=============================== upgrade tower
        /// <summary>
        /// Apply upgrade to vehicle
        /// </summary>
        /// <param name="iLevel">This is level of Tower</param>
        public static void ApplyUpgradeTower(StaticData.vehicle record, int iLevel)
        {
            //damage
            record.damage.Value += AddPersentLerp(record.damage.Value, 60, 5, iLevel);
        }
        //=============================== upgrade gun
        /// <summary>
        /// Apply upgrade to vehicle
        /// </summary>
        /// <param name="iLevel">This is level of Gun</param>
        public static void ApplyUpgradeGun(StaticData.vehicle record, int iLevel)
        {
            //attack speed
            record.attackspeed.Value += AddPersentLerp(record.attackspeed.Value, 25, 5, iLevel);
        }

        //=============================== upgrade armor
        /// <summary>
        /// Apply upgrade to vehicle
        /// </summary>
        /// <param name="iLevel">This is level of armor</param>
        public static void ApplyUpgradeArmor(StaticData.vehicle record, int iLevel)
        {
            //hardness
            record.hardness.Value += AddPersentLerp(record.hardness.Value, 40, 5, iLevel);
            //speed
            record.speed.Value -= AddPersentLerp(record.speed.Value, 50, 5, iLevel);
        }

        //=============================== upgrade track
        /// <summary>
        /// Apply upgrade to vehicle
        /// </summary>
        /// <param name="iLevel">This is level of track</param>
        public static void ApplyUpgradeTrack(StaticData.vehicle record, int iLevel)
        {
            //hardness
            record.hardness.Value += AddPersentLerp(record.hardness.Value, 20, 5, iLevel);
            //speed
            record.speed.Value += AddPersentLerp(record.speed.Value, 20, 5, iLevel);
        }
        //=============================== upgrade engine
        /// <summary>
        /// Apply upgrade to vehicle
        /// </summary>
        /// <param name="iLevel">This is level of engine</param>
        public static void ApplyUpgradeEngine(StaticData.vehicle record, int iLevel)
        {
            //speed
            record.speed.Value += AddPersentLerp(record.speed.Value, 40, 5, iLevel);
        }

        //========================================================
        //========================================================
        //========================================================

        // for level = 5
        // level 1 = 2 procent
        // level 2 = 4 procent
        // level 3 = 6 procent
        // level 4 = 8 procent
        // level 5 = 10 procent
        public static int AddPersentLerp(int iVal, int iPersentMax, int iLevelsMax, int iLevel)
        {
            // Full bonus at the top level, e.g. 200 at 60% gives 120.
            float fMax = iVal * (iPersentMax / 100f);
            // Scaled by level share and cut toward zero: 200, 60%, level 2 of 5 gives 120 * 0.4 =
            // 48; level 0 gives 0.
            return (int)(fMax * (iLevel / (float)iLevelsMax));
        }


        /// <summary>
        /// Получить стоимость апгрейда 
        /// </summary>
        public static int CalcStartPrice(int iLevel, int iVehicleId)
        {
            // The vehicle id is used as the index, so an id missing from the table fails here.
            var correctVeh = StaticDb.Instance.vehicle[iVehicleId];
            int vehiclePrice = correctVeh.price.Value;
            float procentagePrice = (vehiclePrice / 100.0f) * 10;  /*10 процентов от стоимости транспорта*/

            // Cost grows with the square of the level: price 1000, multiplier 1.0 gives 100 at
            // level 1 and 400 at level 2.
            return (int)((procentagePrice * iLevel * iLevel) *     /*квадратом увеличим экспонент. стоиомость*/
                         correctVeh.upgrade_price_mult.Value);     /*в каждом транспорте свой коэф. */
        }

        public static int CalcTimeSeconds(int iLevel, int iVehicleId)
        {
            var correctVeh = StaticDb.Instance.vehicle[iVehicleId];
            int vehiclePrice = correctVeh.price.Value;
            // Same square rule at 20% of price: price 1000, multiplier 1.0, level 3 gives 200 * 9
            // = 1800 seconds.
            float procentagePrice = (vehiclePrice / 100.0f) * 20;  /*20 процентов от стоимости транспорта*/

            return (int)((procentagePrice * iLevel * iLevel) *     /*квадратом увеличим экспонент. стоиомость*/
                         correctVeh.upgrade_time_mult.Value);     /*в каждом транспорте свой коэф. */
        }

        public static int CalcEndPrice(int iLevel, int iVehicleId)
        {
            /// возьмем то сколько времени займет установка апгрейда
            /// и каждые 60 секунд длятся равны одной кости мамонта! 0_0
            int seconds = CalcTimeSeconds(iLevel, iVehicleId);
            // Whole minutes, cut down: 1800 seconds gives 30, 59 seconds gives 0.
            int iPrice = (int)(seconds / 60.0f);
            // At least 1 is charged, even for upgrades under one minute.
            if (iPrice < 1) return 1;
            else return iPrice;
        }

    }
}
