/*
 * Reports a completed purchase to the server and, on success, copies the new balances into the Rc.
 * SendRequest passes the order id, the signature and a hash built from rc.Token and the count. It
 * sets the count as golds only when bBuyGolds is true; otherwise m_iGolds stays as the new Request
 * holds it.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Sv_BuyGolds : MMO.Common.Operations.Cl2Sv_BuyGolds
    {
        static public Handler SendRequest(MMO.Client.Unity.Reseption.Rc rc, string orderId, string signature, int iCount, bool bBuyGolds,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            // The count is appended as text before hashing, so a token "abc" with a count of 100
            // hashes the string "abc100".
            string signToken = MMO.Common.Utils.String.Hash(rc.Token + iCount.ToString());
            var ret = new Handler(rc);
            ret.Request.m_strOrder = orderId;
            ret.Request.m_strTransaction = signature;
            ret.Request.m_strToken = signToken;
            if( bBuyGolds )
            {
                ret.Request.m_iGolds = iCount;
            }

            rc.RequestOperation(MMO.Common.Operations.EType.Cl2Sv_BuyGolds, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.Cl2Sv_BuyGolds.Request, MMO.Common.Operations.Cl2Sv_BuyGolds.Response>
        {
            MMO.Client.Unity.Reseption.Rc m_rc;

            public Handler(MMO.Client.Unity.Reseption.Rc rc)
                : base(new MMO.Common.Operations.Cl2Sv_BuyGolds.Request(), new MMO.Common.Operations.Cl2Sv_BuyGolds.Response())
            {
                m_rc = rc;
            }

            public override EOpRet OnStart()
            {
                // A failed reply leaves Golds and Money unchanged but still returns SUCCESS, so
                // the callback sees the same EOpRet either way.
                if (this.Response.m_bSuccess)
                {
                    m_rc.Golds = this.Response.m_iGolds;
                    m_rc.Money = this.Response.m_iMoney;
                }
                return EOpRet.SUCCESS;
            }
        }
    }
}
