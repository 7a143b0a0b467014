/*
 * Sends a rename request over the Rc connection. SendRequest builds a Handler with new request and
 * response objects, sets the name, passes the handler and optional callback to
 * rc.RequestOperation, and returns it. OnStart changes no local state, so nothing on the client
 * shows the new name through this code.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_TryChangeName : MMO.Common.Operations.Cl2Rc_TryChangeName
    {
        /// <summary>
        /// Requests a rename. The name is passed through unchecked, so any length or content rules
        /// are applied by the receiver, not here.
        /// </summary>
        static public Handler SendRequest(MMO.Client.Unity.Reseption.Rc rc, string name,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(rc);
            // The name is stored exactly as passed, including null or empty values.
            ret.Request.m_name = name;

            rc.RequestOperation(MMO.Common.Operations.EType.Cl2Rc_TryChangeName, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.Cl2Rc_TryChangeName.Request, MMO.Common.Operations.Cl2Rc_TryChangeName.Response>
        {
            MMO.Client.Unity.Reseption.Rc m_rc;

            public Handler(MMO.Client.Unity.Reseption.Rc rc)
                : base(new MMO.Common.Operations.Cl2Rc_TryChangeName.Request(), new MMO.Common.Operations.Cl2Rc_TryChangeName.Response())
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
