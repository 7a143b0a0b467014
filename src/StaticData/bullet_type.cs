/*
 * Holds a bullet type's id and name, each wrapped in Variant<T>.
 */
using Sql2Cs;

namespace StaticData {
    public class bullet_type {
        public Variant<int> id;
        public Variant<string> name;

    }

} // StaticData
