/*
 * Sends a GameRequest carrying the chosen vehicle id. SendRequest puts iSelectedVehicle into the
 * Request, passes the handler with the optional callback to rc.RequestOperation, and returns the
 * handler. OnStart does not inspect the Response and reports SUCCESS, so the result has to be read
 * from the handler's Response.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class GameRequest : MMO.Common.Operations.GameRequest
    {
        static public Handler SendRequest(MMO.Client.Unity.Reseption.Rc rc, int iSelectedVehicle,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(rc);
            ret.Request.m_iVehicleId = iSelectedVehicle;

            rc.RequestOperation(MMO.Common.Operations.EType.GameRequest, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.GameRequest.Request, MMO.Common.Operations.GameRequest.Response>
        {
            MMO.Client.Unity.Reseption.Rc m_rc;

            public Handler(MMO.Client.Unity.Reseption.Rc rc)
                : base(new MMO.Common.Operations.GameRequest.Request(), new MMO.Common.Operations.GameRequest.Response())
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
