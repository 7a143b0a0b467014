/*
 * Reports a chat state for a channel, together with the id of the last message, through Rc.
 * SendRequest stores the channel id, the state converted to a byte and the message id in a new
 * handler's request, then submits it under Cl2Rc_ChatState. OnStart returns success without doing
 * any work.
 */
using System;

using ExitGames.Client.Photon;
using MMO.Common.Operations;
using MMO.Common;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Rc_ChatState : MMO.Common.Operations.Cl2Rc_ChatState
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

        public static Handler SendRequest(Rc rc, int iChannelId, EChatSatet state, int iLastMsg, 
            Action<IOperationHandler, EOpRet> callback = null)
        {
            Handler handler = new Handler(rc);
            handler.Request.m_iChatChannelId = iChannelId;
            // The state enum is sent in byte form.
            handler.Request.m_state = (byte)state;
            handler.Request.m_iMessageId = iLastMsg;

            rc.RequestOperation(EType.Cl2Rc_ChatState, handler, callback);
            return handler;
        }
    }
}
