/*
 * Client side of the vehicle purchase. SendRequest sends the vehicle id together with order,
 * signature and sale-token strings through the Rc object. If the purchase succeeds, the handler
 * adds the new vehicle to the Rc object's item list and updates its gold and money.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Common.World;
using StaticData;
using Sql2Cs;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class TryBuyVehicle : MMO.Common.Operations.TryBuyVehicle
    {
        #region Nested Classes
        public class Handler : ClBaseOperationHandler<Request, Response>
        {
            private Rc m_rc;

            //--------------------------------------------------------------------------------------------------------
            public Handler(Rc rc)
                : base(new Request(), new Response())
            {
                m_rc = rc;
            }

            //--------------------------------------------------------------------------------------------------------
            public override EOpRet OnStart()
            {
                // A failed purchase leaves the Rc object unchanged but still returns SUCCESS, so
                // callers must check m_bSuccess themselves.
                if (Response.m_bSuccess)
                {
                    item item = new item();
                    item.id = new Variant<int>(Response.m_iItemId);
                    item.vehicle_id = new Variant<int>(Response.m_iVehicleId);
                    // A newly bought vehicle starts with every upgrade at level 0.
                    item.upgrade_armor = new Variant<int>(0);
                    item.upgrade_engine = new Variant<int>(0);
                    item.upgrade_gun = new Variant<int>(0);
                    item.upgrade_tower = new Variant<int>(0);
                    item.upgrade_track = new Variant<int>(0);
                    // The item is appended to the list that Login created, so Login must have
                    // succeeded before this runs.
                    m_rc.Items.Add(item);

                    // Gold and money are replaced with the server's totals instead of having the
                    // price subtracted locally.
                    m_rc.Golds = Response.m_iGolds;
                    m_rc.Money = Response.m_iMoney;
                }

                return EOpRet.SUCCESS;
            }
        }
        #endregion

        #region Operations Methods
        //--------------------------------------------------------------------------------------------------------
        public static TryBuyVehicle.Handler SendRequest(
                Rc rc,
                int iVehicleId,
                string orderId,
                string signature,
                string strSaleToken,
                Action<IOperationHandler, EOpRet> callback = null)
        {
            TryBuyVehicle.Handler handler = new TryBuyVehicle.Handler(rc);
            handler.Request.m_iVehicleId = iVehicleId;
            // The orderId parameter goes into m_strOrder and the signature parameter into
            // m_strTransaction.
            handler.Request.m_strOrder = orderId;
            handler.Request.m_strTransaction = signature;
            handler.Request.m_strSaleToken = strSaleToken;

			rc.RequestOperation(EType.TryBuyVehicle, handler, callback, true);
            return handler;
        }

        #endregion
    }
}
