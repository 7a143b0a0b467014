/*
 * Sends the Cl2Rc_AddFriendSuccess request to the Rc connection, carrying a single id. SendRequest
 * builds a Handler, fills its request, and passes it to rc.RequestOperation under the matching
 * EType. The handler is returned so the caller can keep it; the callback is optional. OnStart
 * reports success without doing any work.
 */
using System;

using ExitGames.Client.Photon;
using MMO.Common.Operations;
using MMO.Common;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_AddFriendSuccess : MMO.Common.Operations.Cl2Rc_AddFriendSuccess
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

        public static Handler SendRequest(Rc rc, int iId, Action<IOperationHandler, EOpRet> callback = null)
        {
            Handler handler = new Handler(rc);
            handler.Request.m_id = iId;
            // The EType given here selects the operation on the wire, so it must match the request
            // type being filled.
            rc.RequestOperation(EType.Cl2Rc_AddFriendSuccess, handler, callback);
            return handler;
        }
    }
}
