/*
 * Starts an upgrade, or only asks for its status, and mirrors the answer in the shared Rc.Instance
 * state. SendRequest sends the upgrade type as a byte, the vehicle id and the check-only flag.
 * OnStart updates Golds, then finds the item named in the reply. It builds a new ActiveUpgrade
 * from that item and writes the upgrade level, negated, into the matching item field.
 * Cl2Rc_TryEndUpgrade later reads ActiveUpgrade.ItemId and turns those fields positive again.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_TryStartUpgrade : MMO.Common.Operations.Cl2Rc_TryStartUpgrade
    {
        static public Handler SendRequest(MMO.Client.Unity.Reseption.Rc rc, 
            MMO.Common.Operations.EUpgradeType eType, int iVehicleId, bool checkStatusOnly,
            Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(rc);
            ret.Request.m_upgrateType = (byte)eType;
            ret.Request.m_vehicleId = iVehicleId;
            ret.Request.m_checkStatusOnly = checkStatusOnly;

            rc.RequestOperation(MMO.Common.Operations.EType.Cl2Rc_TryStartUpgrade, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.Cl2Rc_TryStartUpgrade.Request, MMO.Common.Operations.Cl2Rc_TryStartUpgrade.Response>
        {
            MMO.Client.Unity.Reseption.Rc m_rc;

            public Handler(MMO.Client.Unity.Reseption.Rc rc)
                : base(new MMO.Common.Operations.Cl2Rc_TryStartUpgrade.Request(), new MMO.Common.Operations.Cl2Rc_TryStartUpgrade.Response())
            {
                m_rc = rc;
            }

            public override EOpRet OnStart()
            {
                // Golds is taken from every reply, whatever its error code.
                Rc.Instance.Golds = this.Response.m_golds;

                // Code 2 counts as a go-ahead only when the request was a status check; on a real
                // start attempt it leaves the items and ActiveUpgrade untouched.
                if (this.Response.m_iErrorCode == 0 ||
                    (this.Response.m_iErrorCode == 2 && this.Request.m_checkStatusOnly))
                {
                    foreach (StaticData.item item in Rc.Instance.Items)
                    {
                        // The item is matched by the id in the reply, not by the vehicle id that
                        // was sent; if no item matches, ActiveUpgrade keeps its previous value.
                        if (item.id.Value == this.Response.m_itemId)
                        {
                            Rc.Instance.ActiveUpgrade = new ActiveUpgrade();
                            Rc.Instance.ActiveUpgrade.ItemId = item.id.Value;
                            Rc.Instance.ActiveUpgrade.VehicleId = item.vehicle_id.Value;
                            Rc.Instance.ActiveUpgrade.UpgradeType = (MMO.Common.Operations.EUpgradeType)this.Response.m_upgradeType;
                            Rc.Instance.ActiveUpgrade.TimeDiff = this.Response.m_upgradeTimeSec;
                            Rc.Instance.ActiveUpgrade.Level = this.Response.m_upgradeLevel;

                            // Records when the reply was handled as UnityEngine.Time.time, the
                            // seconds since the game started, next to the server's TimeDiff.
                            Rc.Instance.ActiveUpgrade.ResponceTime = UnityEngine.Time.time;

                            // The level is stored negated, so level 2 of Armor puts -2 in
                            // upgrade_armor. Damage maps to upgrade_gun, Health to upgrade_tower
                            // and Speed to upgrade_track. Any other type changes no field, though
                            // ActiveUpgrade is still set.
                            switch (Rc.Instance.ActiveUpgrade.UpgradeType)
                            {
                                case MMO.Common.Operations.EUpgradeType.Armor:
                                    item.upgrade_armor.Value = -this.Response.m_upgradeLevel;
                                    break;
                                case  MMO.Common.Operations.EUpgradeType.Damage:
                                    item.upgrade_gun.Value = -this.Response.m_upgradeLevel;
                                    break;
                                case MMO.Common.Operations.EUpgradeType.Engine:
                                    item.upgrade_engine.Value = -this.Response.m_upgradeLevel;
                                    break;
                                case MMO.Common.Operations.EUpgradeType.Health:
                                    item.upgrade_tower.Value = -this.Response.m_upgradeLevel;
                                    break;
                                case MMO.Common.Operations.EUpgradeType.Speed:
                                    item.upgrade_track.Value = -this.Response.m_upgradeLevel;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                    }
                }

                return EOpRet.SUCCESS;
            }
        }
    }
}
