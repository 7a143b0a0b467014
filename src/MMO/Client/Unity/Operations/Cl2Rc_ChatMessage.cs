/*
 * Posts a chat message of a given type to a channel through Rc. Before sending, SendRequest cuts
 * the text to at most 250 characters. It then fills a new handler's request and submits it under
 * Cl2Rc_ChatMessage. OnStart does no work and returns success.
 */
using System;

using ExitGames.Client.Photon;
using MMO.Common.Operations;
using MMO.Common;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_ChatMessage : MMO.Common.Operations.Cl2Rc_ChatMessage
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

        public static Handler SendRequest(Rc rc, int iChannelId, EChatMessageType eType, string message, 
            Action<IOperationHandler, EOpRet> callback = null)
        {
            // A 300-character message keeps its first 250 characters; text of 250 or fewer is left
            // as-is. The message must not be null, since its Length is read.
            if (message.Length > 250)
                message = message.Substring(0, 250);

            Handler handler = new Handler(rc);
            // The enum is sent as a byte.
            handler.Request.m_type = (byte)eType;
            handler.Request.m_iChannelId = iChannelId;
            handler.Request.m_message = message;

            rc.RequestOperation(EType.Cl2Rc_ChatMessage, handler, callback);
            return handler;
        }
    }
}
