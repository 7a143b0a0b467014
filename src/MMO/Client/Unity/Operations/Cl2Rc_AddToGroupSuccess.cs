/*
 * Sends the Cl2Rc_AddToGroupSuccess request with one id through the Rc connection. SendRequest
 * creates a Handler, sets m_id, and queues the handler with rc.RequestOperation under its EType,
 * along with an optional completion callback. The handler is then returned, and its OnStart
 * returns success without doing any work.
 */
using System;

using ExitGames.Client.Photon;
using MMO.Common.Operations;
using MMO.Common;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_AddToGroupSuccess : MMO.Common.Operations.Cl2Rc_AddToGroupSuccess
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
            rc.RequestOperation(EType.Cl2Rc_AddToGroupSuccess, handler, callback);
            return handler;
        }
    }
}
