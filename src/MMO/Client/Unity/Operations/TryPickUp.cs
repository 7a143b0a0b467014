/*
 * Client side of the pick-up operation. SendRequest sends an item's id and type together with the
 * id of a scene object through NetGame. The handler's OnStart returns FAULED when the server
 * reports that the pick-up did not succeed, and SUCCESS otherwise.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Common.World;
using UnityEngine;
using StaticData;

namespace MMO.Client.Unity.Operations
{
    public class TryPickUp : MMO.Common.Operations.TryPickUp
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
                // Only m_bSuccess is read from the Response; nothing is changed on the client
                // here.
                if (!Response.m_bSuccess)
                {
                    return EOpRet.FAULED;
                }

                return EOpRet.SUCCESS;
            }
        }
        #endregion

        #region Operations Methods
        //--------------------------------------------------------------------------------------------------------
        public static TryPickUp.Handler SendRequest(NetGame game,
                MMO.Client.Unity.Item item,
                ISceneObject sceneObject,
                Action<IOperationHandler, EOpRet> callback = null)
        {
            TryPickUp.Handler handler = new TryPickUp.Handler(game);
            handler.Request.m_itemId = item.Id;
            handler.Request.m_itemType = (byte)item.Type;
            // Only the scene object's Id is sent; the rest of the object stays on the client.
            handler.Request.m_iSceneObjectId = sceneObject.Id;

			game.RequestOperation(EType.TryPickUp, handler, callback, true);
            return handler;
        }

        #endregion
    }
}
