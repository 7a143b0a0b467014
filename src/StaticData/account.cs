/*
 * Plain data holder for one account: twenty public fields, each wrapped in Variant<T> from Sql2Cs
 * with int, string or DateTime as T, and no methods or logic of its own.
 */
using Sql2Cs;
using System;

namespace StaticData {
    public class account {
        public Variant<int> id;
        public Variant<string> login;
        public Variant<string> password;
        public Variant<string> email;
        public Variant<string> name;
        public Variant<int> money;
        public Variant<int> gold;
        /// <summary>
        /// vehicle_id and storage_id are plain ints; nothing here links them to other records.
        /// </summary>
        public Variant<int> vehicle_id;
        public Variant<int> storage_id;
        public Variant<int> revarded_ads;
        public Variant<DateTime> last_connected_time;
        public Variant<DateTime> last_revarded_ads_time;
        public Variant<string> device_id;
        public Variant<string> device_info;
        public Variant<DateTime> last_sale_time;
        public Variant<int> expirience;
        public Variant<int> type;
        public Variant<DateTime> ban_chat;
        public Variant<DateTime> upgrade_start_time;
        public Variant<DateTime> create_time;

    }

} // StaticData
