using UnityEngine;
using UnityEngine.UI;

namespace UI.Garage
{
    /// <summary>
    /// Role parameters of the vehicle shown in the garage (speed, hardness, attack speed, damage),
    /// each with its difference to the vehicle it is compared with.
    /// </summary>
    public class TankRoleParamsView : MonoBehaviour
    {
        public Text m_speed;
        public Text m_hardness;
        public Text m_attackSpeed;
        public Text m_damage;

        /// <summary>
        /// The vehicle whose parameters are shown.
        /// </summary>
        public StaticData.vehicle CurrVehicle { get; set; }

        /// <summary>
        /// The vehicle CurrVehicle is compared with.
        /// </summary>
        public StaticData.vehicle DiffVehicle { get; set; }

        public void UpdateView()
        {
            m_speed.text = ParamText(CurrVehicle.speed.Value, DiffVehicle.speed.Value);
            m_hardness.text = ParamText(CurrVehicle.hardness.Value, DiffVehicle.hardness.Value);
            m_attackSpeed.text = ParamText(CurrVehicle.attackspeed.Value, DiffVehicle.attackspeed.Value);
            m_damage.text = ParamText(CurrVehicle.damage.Value, DiffVehicle.damage.Value);
        }

        /// <summary>
        /// The value, followed by the signed difference when there is one: 30 against 25 gives
        /// "30 (+5)", 30 against 30 gives "30".
        /// </summary>
        static string ParamText(int iCurr, int iOther)
        {
            int iDiff = iCurr - iOther;
            if (iDiff == 0)
                return iCurr.ToString();
            return iCurr + (iDiff > 0 ? " (+" : " (") + iDiff + ")";
        }
    }
}
