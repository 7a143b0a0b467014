/*
 * Client side of the Move operation. SendRequest packs an item's id and type, a target point, two
 * control axes and a move flag into a request and sends it through NetGame. The handler's OnStart
 * does not look at the Response and always returns SUCCESS, so a refused move is never reported as
 * a failure.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Common.World;
using UnityEngine;
using StaticData;

namespace MMO.Client.Unity.Operations
{
    public class Move : MMO.Common.Operations.Move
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
                return EOpRet.SUCCESS;
            }
        }
        #endregion

        #region Operations Methods
        //--------------------------------------------------------------------------------------------------------
        public static Move.Handler SendRequest(NetGame game,
                MMO.Client.Unity.Item item,
                Vector3 vTarget,
                Vector3 vControlls,
                bool bMove,
                Action<IOperationHandler, EOpRet> callback = null)
        {
            Move.Handler handler = new Move.Handler(game);
            handler.Request.m_itemId = item.Id;
            handler.Request.m_itemType = (byte)item.Type;
            // The target is split into three floats, one for each axis.
            handler.Request.m_fTargetPosX = vTarget.x;
            handler.Request.m_fTargetPosY = vTarget.y;
            handler.Request.m_fTargetPosZ = vTarget.z;
            // Only x and y of vControlls are sent; its z component is dropped.
            handler.Request.m_fControllAxisX = vControlls.x;
            handler.Request.m_fControllAxisY = vControlls.y;
            handler.Request.m_bMove = bMove;

			// Passes false as the last argument, unlike TryAttack and TryPickUp.
			game.RequestOperation(EType.Move, handler, callback, false);
            return handler;
        }
        #endregion
    }
}
