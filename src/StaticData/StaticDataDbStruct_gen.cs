/*
 * Declares plain record types whose public fields are all Variant wrappers, so each value can
 * carry a null flag. Fields start as null references; StaticDb.InstantiateVehicleRecord fills only
 * the four vehicle stats.
 */
using Sql2Cs;


namespace StaticData
{
    public class friends
    {
        public Variant<int> id;
        public Variant<int> first;
        public Variant<int> second;
    }

    public class interactor
    {
        public Variant<int> id;
        public Variant<string> name;
        public Variant<float> max_time;
    }

    public class item
    {
        public Variant<int> id;
        public Variant<int> storage_id;
        public Variant<int> vehicle_id;
        public Variant<string> order;
        public Variant<string> transaction;
        public Variant<string> inapp;
        public Variant<int> upgrade_tower;
        public Variant<int> upgrade_gun;
        public Variant<int> upgrade_armor;
        public Variant<int> upgrade_engine;
        public Variant<int> upgrade_track;
    }

    public class levelup
    {
        public Variant<int> id;
        public Variant<string> name;
        public Variant<int> xp;
    }

    public class server
    {
        public Variant<int> id;
        public Variant<int> server_type_id;
        public Variant<string> ip;
        public Variant<int> port;
        public Variant<string> region;
        public Variant<int> max_connections;
    }

    public class server_type
    {
        public Variant<int> id;
        public Variant<string> name;
    }

    public class storage
    {
        public Variant<int> id;
    }

    public class text
    {
        public Variant<int> id;
        public Variant<string> key;
        public Variant<string> ru;
        public Variant<string> en;
        public Variant<string> pl;
    }

    public class vehicle
    {
        public Variant<int> id;
        public Variant<string> name;
        public Variant<int> price;
        public Variant<int> is_hard_price;
        public Variant<int> show_in_game;
        /// <summary>
        /// UpgradesInfo raises speed, hardness, attackspeed and damage in place by value × max
        /// percent × level / 5, truncated. For example, damage 100 at tower level 3 gives 100 × 0.6
        /// × 0.6 = 36, so damage becomes 136. The armor upgrade lowers speed instead.
        /// </summary>
        public Variant<int> speed;
        public Variant<int> hardness;
        public Variant<int> attackspeed;
        public Variant<int> damage;
        /// <summary>
        /// Scales upgrade cost as 10% of price × level² × this value; price 1000, level 2 and mult
        /// 1.5 give 100 × 4 × 1.5 = 600.
        /// </summary>
        public Variant<float> upgrade_price_mult;
        /// <summary>
        /// Scales upgrade seconds as 20% of price × level² × this value; price 1000, level 2 and
        /// mult 1 give 800 seconds, and CalcEndPrice turns that into 13, never below 1.
        /// </summary>
        public Variant<float> upgrade_time_mult;
        public Variant<float> gold_mult;
    }

    public class weapon
    {
        public Variant<int> id;
        public Variant<string> name;
        public Variant<float> cooldown;
        public Variant<int> bullets_per_attack;
        public Variant<int> bullets_count;
        public Variant<int> bullet_id;
        public Variant<int> weapon_type_id;
        public Variant<float> scatter;
        public Variant<bool> is_alt;
    }

    public class weapon_type
    {
        public Variant<int> id;
        public Variant<string> name;
    }
}
