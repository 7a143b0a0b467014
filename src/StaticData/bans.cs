/*
 * Plain data holder for one ban entry: id, type, message, two account ids and a begin/end DateTime
 * pair.
 */
using Sql2Cs;
using System;

namespace StaticData {
    public class bans {
        public Variant<int> id;
        public Variant<string> type;
        public Variant<string> message;
        public Variant<int> account_id;
        public Variant<int> moderator_account_id;
        public Variant<DateTime> date_begin;
        public Variant<DateTime> date_end;

    }

} // StaticData
