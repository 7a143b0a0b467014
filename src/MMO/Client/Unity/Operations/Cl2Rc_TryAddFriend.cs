/*
 * Sends a Cl2Rc_TryAddFriend request carrying one id. SendRequest puts iId into the Request,
 * passes the handler to rc.RequestOperation with the optional callback, and returns it. OnStart
 * reads nothing from the Response and always reports SUCCESS, so the callback cannot tell an
 * accepted request from a refused one by its EOpRet.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_TryAddFriend : MMO.Common.Operations.Cl2Rc_TryAddFriend
    {
        static public Handler SendRequest(MMO.Client.Unity.Reseption.Rc rc, Int32 iId,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(rc);
            ret.Request.m_id = iId;

            rc.RequestOperation(MMO.Common.Operations.EType.Cl2Rc_TryAddFriend, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.Cl2Rc_TryAddFriend.Request, MMO.Common.Operations.Cl2Rc_TryAddFriend.Response>
        {
            MMO.Client.Unity.Reseption.Rc m_rc;

            public Handler(MMO.Client.Unity.Reseption.Rc rc)
                : base(new MMO.Common.Operations.Cl2Rc_TryAddFriend.Request(), new MMO.Common.Operations.Cl2Rc_TryAddFriend.Response())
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
