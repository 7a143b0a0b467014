/*
 * Sends a group action to Rc. SendRequest converts the EGroupAction to a byte, stores it in a new
 * handler's request, and submits the handler under Cl2Rc_GroupAction with an optional callback.
 * The handler is then returned. Its OnStart returns success without doing any other work.
 */
using System;

using ExitGames.Client.Photon;
using MMO.Common.Operations;
using MMO.Common;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_GroupAction : MMO.Common.Operations.Cl2Rc_GroupAction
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

        public static Handler SendRequest(Rc rc, EGroupAction eAction, Action<IOperationHandler, EOpRet> callback = null)
        {
            Handler handler = new Handler(rc);
            // The action travels as a byte.
            handler.Request.m_action = (byte)eAction;
            rc.RequestOperation(EType.Cl2Rc_GroupAction, handler, callback);
            return handler;
        }
    }
}
