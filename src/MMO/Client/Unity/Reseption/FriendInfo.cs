/*
 * Plain data for one friend: the id, name and online flag that Login fills in.
 */
using Sql2Cs;

namespace MMO.Client.Unity.Reseption
{
    public class FriendInfo
    {
        public int id;
        public string name;
        public bool online;
    }
}
