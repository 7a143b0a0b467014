/*
 * Sends a friend search by name through the Rc connection. SendRequest puts the name into a new
 * handler's request and passes the handler to rc.RequestOperation under Cl2Rc_FindFriend, along
 * with an optional callback. It then returns the handler, whose OnStart returns success without
 * doing any work.
 */
using System;

using ExitGames.Client.Photon;
using MMO.Common.Operations;
using MMO.Common;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_FindFriend : MMO.Common.Operations.Cl2Rc_FindFriend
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

        public static Handler SendRequest(Rc rc, string strName, Action<IOperationHandler, EOpRet> callback = null)
        {
            Handler handler = new Handler(rc);
            handler.Request.m_name = strName;
            rc.RequestOperation(EType.Cl2Rc_FindFriend, handler, callback);
            return handler;
        }
    }
}
