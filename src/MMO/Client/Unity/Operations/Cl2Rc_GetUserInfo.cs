/*
 * Requests user information for an account id from Rc. SendRequest writes the id into m_accId,
 * submits the handler under Cl2Rc_GetUserInfo with an optional callback, and returns the handler
 * so the caller can keep it. OnStart performs no work and reports success.
 */
using System;

using ExitGames.Client.Photon;
using MMO.Common.Operations;
using MMO.Common;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_GetUserInfo : MMO.Common.Operations.Cl2Rc_GetUserInfo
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

        public static Handler SendRequest(Rc rc,int id, Action<IOperationHandler, EOpRet> callback = null)
        {
            Handler handler = new Handler(rc);
            handler.Request.m_accId = id;
            rc.RequestOperation(EType.Cl2Rc_GetUserInfo, handler, callback);
            return handler;
        }
    }
}
