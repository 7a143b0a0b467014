/*
 * Client side of the LookToPoint operation. SendRequest puts an item's id and type and a target
 * point into a request and sends it through NetGame. The handler's OnStart reads nothing from the
 * Response and always reports SUCCESS.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Common.World;
using UnityEngine;
using StaticData;

namespace MMO.Client.Unity.Operations
{
    public class LookToPoint : MMO.Common.Operations.LookToPoint
    {
        #region Nested Classes
        public class Handler : ClBaseOperationHandler<Request, Response>
        {
            private NetGame m_game;

            //--------------------------------------------------------------------------------------------------------
            public Handler(NetGame game)
                : base(new Request(), new Response())
            {
                m_game = game;
            }

            //--------------------------------------------------------------------------------------------------------
            public override EOpRet OnStart()
            {
                // The result does not depend on the Response content, so a refused look request is
                // never reported as a failure.
                return EOpRet.SUCCESS;
            }
        }
        #endregion

        #region Operations Methods
        //--------------------------------------------------------------------------------------------------------
        public static LookToPoint.Handler SendRequest(NetGame game,
                MMO.Client.Unity.Item item,
                Vector3 vTarget,
                Action<IOperationHandler, EOpRet> callback = null)
        {
            LookToPoint.Handler handler = new LookToPoint.Handler(game);
            // The item type is cast to a byte, and the Vector3 target is split into three separate
            // floats because the request has no vector field.
            handler.Request.m_itemId = item.Id;
            handler.Request.m_itemType = (byte)item.Type;
            handler.Request.m_fTargetPosX = vTarget.x;
            handler.Request.m_fTargetPosY = vTarget.y;
            handler.Request.m_fTargetPosZ = vTarget.z;

            // This passes false as the last argument, as Move does. The attack, pick-up, login and
            // buy operations pass true.
            game.RequestOperation(EType.LookToPoint, handler, callback, false);
            return handler;
        }
        #endregion
    }
}
