/*
 * Ends an item upgrade and applies the reply to the shared Rc.Instance state. SendRequest sends
 * the upgrade type as a byte, the item id and whether to pay with money. It pairs with
 * Cl2Rc_TryStartUpgrade, which writes an upgrade's level negated on the item and sets
 * Rc.Instance.ActiveUpgrade. On a zero return code, OnStart makes that item's levels positive
 * again and clears ActiveUpgrade.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_TryEndUpgrade : MMO.Common.Operations.Cl2Rc_TryEndUpgrade
    {
        static public Handler SendRequest(MMO.Client.Unity.Reseption.Rc rc,
            MMO.Common.Operations.EUpgradeType eType, int iItemId, bool bUseMoney,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(rc);
            ret.Request.m_upgrateType = (byte)eType;
            ret.Request.m_itemId = iItemId;
            ret.Request.m_useMoney = bUseMoney;

            rc.RequestOperation(MMO.Common.Operations.EType.Cl2Rc_TryEndUpgrade, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.Cl2Rc_TryEndUpgrade.Request, MMO.Common.Operations.Cl2Rc_TryEndUpgrade.Response>
        {
            MMO.Client.Unity.Reseption.Rc m_rc;

            public Handler(MMO.Client.Unity.Reseption.Rc rc)
                : base(new MMO.Common.Operations.Cl2Rc_TryEndUpgrade.Request(), new MMO.Common.Operations.Cl2Rc_TryEndUpgrade.Response())
            {
                m_rc = rc;
            }

            public override EOpRet OnStart()
            {
                // Money is copied before the return code is checked, so it changes even when the
                // end of the upgrade is refused.
                Rc.Instance.Money = this.Response.m_money;
                if (this.Response.m_retCode == 0)
                {
                    foreach (StaticData.item item in Rc.Instance.Items)
                    {
                        if (item.id.Value == Rc.Instance.ActiveUpgrade.ItemId)
                        {
                            // Math.Abs undoes the negation written at start, so -3 becomes 3.
                            // Fields that are already positive stay as they are, so all five can
                            // be reset without knowing which one was upgrading.
                            item.upgrade_armor.Value = Math.Abs(item.upgrade_armor.Value);
                            item.upgrade_engine.Value = Math.Abs(item.upgrade_engine.Value);
                            item.upgrade_gun.Value = Math.Abs(item.upgrade_gun.Value);
                            item.upgrade_tower.Value = Math.Abs(item.upgrade_tower.Value);
                            item.upgrade_track.Value = Math.Abs(item.upgrade_track.Value);
                            break;
                        }
                    }

                    Rc.Instance.ActiveUpgrade = null;

                    return EOpRet.SUCCESS;
                }
                else
                {
                    // A non-zero code leaves the item negated and ActiveUpgrade set, yet the
                    // handler still reports SUCCESS.
                    return EOpRet.SUCCESS;
                }
            }
        }
    }
}
