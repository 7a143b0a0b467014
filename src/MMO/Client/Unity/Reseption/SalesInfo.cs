/*
 * Plain data pairing a token string with a vehicle id.
 */
using Sql2Cs;

namespace MMO.Client.Unity.Reseption
{
    public class SalesInfo
    {
        public string token;
        public int vehicleId;
    }
}
