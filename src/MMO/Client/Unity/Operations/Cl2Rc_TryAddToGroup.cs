/*
 * Builds a request to add an id to a group and sends it over the Rc connection. SendRequest
 * creates a Handler, fills the request id, hands both to rc.RequestOperation with the optional
 * callback, and returns the handler so the caller can keep hold of the pending operation.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_TryAddToGroup : MMO.Common.Operations.Cl2Rc_TryAddToGroup
    {
        /// <summary>
        /// Asks to add the given id to a group. OnStart ignores the reply, so callers must inspect
        /// the Response themselves in the callback.
        /// </summary>
        static public Handler SendRequest(MMO.Client.Unity.Reseption.Rc rc, Int32 iId,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(rc);
            // The id is copied as given with no range check, so zero or negative values are sent
            // unchanged.
            ret.Request.m_id = iId;

            rc.RequestOperation(MMO.Common.Operations.EType.Cl2Rc_TryAddToGroup, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.Cl2Rc_TryAddToGroup.Request, MMO.Common.Operations.Cl2Rc_TryAddToGroup.Response>
        {
            MMO.Client.Unity.Reseption.Rc m_rc;

            public Handler(MMO.Client.Unity.Reseption.Rc rc)
                : base(new MMO.Common.Operations.Cl2Rc_TryAddToGroup.Request(), new MMO.Common.Operations.Cl2Rc_TryAddToGroup.Response())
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
