/*
 * Sends a token to Rc under the Cl2Rc_FinishRevardedAds operation. SendRequest stores the token
 * string in a new handler's request, submits it with rc.RequestOperation and an optional callback,
 * and returns the handler to the caller. The handler's OnStart does nothing beyond returning
 * success.
 */
using System;

using ExitGames.Client.Photon;
using MMO.Common.Operations;
using MMO.Common;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_FinishRevardedAds : MMO.Common.Operations.Cl2Rc_FinishRevardedAds
    {	
        public class Handler : ClBaseOperationHandler<Request, Response>
        {
            private Rc m_rc;

            public Handler(Rc rc)
                : base(new Request(), new Response())
            {
                m_rc = rc;
            }

            public override EOpRet OnStart()
            {
                return EOpRet.SUCCESS;
            }

        }

        public static Handler SendRequest(Rc rc, string strToken, Action<IOperationHandler, EOpRet> callback = null)
        {
            Handler handler = new Handler(rc);
            handler.Request.m_token = strToken;
            rc.RequestOperation(EType.Cl2Rc_FinishRevardedAds, handler, callback);
            return handler;
        }
    }
}
