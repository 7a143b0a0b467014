/*
 * Plain data about one upgrade: the vehicle id, item id, upgrade type, level, a TimeDiff integer
 * and a float ResponceTime. It has no logic of its own.
 */
using MMO.Common.Operations;

namespace MMO.Client.Unity.Reseption
{
    public class ActiveUpgrade
    {
        public int VehicleId
        {
            get;
            set;
        }

        public int ItemId
        {
            get;
            set;
        }

        public EUpgradeType UpgradeType
        {
            get;
            set;
        }

        public int Level
        {
            get;
            set;
        }

        public int TimeDiff
        {
            get;
            set;
        }

        public float ResponceTime
        {
            get;
            set;
        }
    }
}
