/*
 * Plain data holder for one bullet definition, with int, string and float values wrapped in
 * Variant<T>.
 */
using Sql2Cs;

namespace StaticData {
    public class bullet {
        public Variant<int> id;
        public Variant<string> name;
        /// <summary>
        /// Only an int id is stored, not a bullet_type object.
        /// </summary>
        public Variant<int> bullet_type_id;
        public Variant<float> speed;
        public Variant<float> explosion_radius;
        public Variant<int> power;
        public Variant<float> life_time;
        public Variant<int> interactor_id;

    }

} // StaticData
