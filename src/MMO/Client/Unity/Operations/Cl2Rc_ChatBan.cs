/*
 * Sends a chat ban request through Rc. The request carries the user name, channel id, message
 * text, duration in hours and account id. SendRequest copies these arguments into a new handler's
 * request and submits it with the Cl2Rc_ChatBan type, passing an optional callback. The handler's
 * OnStart simply returns success.
 */
using System;

using ExitGames.Client.Photon;
using MMO.Common.Operations;
using MMO.Common;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_ChatBan : MMO.Common.Operations.Cl2Rc_ChatBan
    {
        public class Handler : ClBaseOperationHandler<Request, Response>
        {
            public Handler(Rc rc)
                : base(new Request(), new Response())
            {
            }

            public override EOpRet OnStart()
            {
                return EOpRet.SUCCESS;
            }
        }

        public static Handler SendRequest(Rc rc, int iChannel, string strName, string strMessage, int iHours, 
            int iAccId,
            Action<IOperationHandler, EOpRet> callback = null)
        {
            Handler handler = new Handler(rc);
            // Each argument is copied as-is into its request field; no range or null check is made
            // on any of them.
            handler.Request.m_userName = strName;
            handler.Request.m_iChannelId = iChannel;
            handler.Request.m_message = strMessage;
            handler.Request.m_iHours = iHours;
            handler.Request.m_iAccId = iAccId;
            rc.RequestOperation(EType.Cl2Rc_ChatBan, handler, callback);
            return handler;
        }
    }
}
