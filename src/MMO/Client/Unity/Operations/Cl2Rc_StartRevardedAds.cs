/*
 * Sends a Cl2Rc_StartRevardedAds request that carries no caller data. SendRequest builds a
 * Handler, fills its Request, hands it with the operation type and the optional callback to
 * rc.RequestOperation, and returns that same handler. The handler's OnStart does not read the
 * Response and reports SUCCESS.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_StartRevardedAds : MMO.Common.Operations.Cl2Rc_StartRevardedAds
    {
        static public Handler SendRequest(MMO.Client.Unity.Reseption.Rc rc,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(rc);
            ret.Request.m_options = "u";
            // A fresh Guid is made on each call, so two sends never share a token; ToString gives
            // the 36-character hyphenated form.
            ret.Request.m_token = System.Guid.NewGuid().ToString();

            rc.RequestOperation(MMO.Common.Operations.EType.Cl2Rc_StartRevardedAds, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.Cl2Rc_StartRevardedAds.Request, MMO.Common.Operations.Cl2Rc_StartRevardedAds.Response>
        {
            MMO.Client.Unity.Reseption.Rc m_rc;

            public Handler(MMO.Client.Unity.Reseption.Rc rc)
                : base(new MMO.Common.Operations.Cl2Rc_StartRevardedAds.Request(), new MMO.Common.Operations.Cl2Rc_StartRevardedAds.Response())
            {
                m_rc = rc;
            }

            public override EOpRet OnStart()
            {
                return EOpRet.SUCCESS;
            }
        }
    }
}
