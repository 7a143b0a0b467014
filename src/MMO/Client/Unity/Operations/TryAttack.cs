/*
 * Client side of the TryAttack operation. SendRequest packs an item's id and type, a weapon id, a
 * spawn position and a spawn direction into a request and sends it through NetGame. The handler's
 * OnStart turns the server's m_bSuccess flag into an EOpRet result for the callback.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using MMO.Common.World;
using UnityEngine;
using StaticData;

namespace MMO.Client.Unity.Operations
{
    public class TryAttack : MMO.Common.Operations.TryAttack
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
                // If m_bSuccess is false the result is FAULED; otherwise it is SUCCESS. No other
                // part of the Response is read.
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
        public static TryAttack.Handler SendRequest(NetGame game,
                MMO.Client.Unity.Item item,
                int iWeaponId,
                Vector3 vTarget,
                Vector3 vDir,
                Action<IOperationHandler, EOpRet> callback = null)
        {
            TryAttack.Handler handler = new TryAttack.Handler(game);
            handler.Request.m_itemId = item.Id;
            handler.Request.m_itemType = (byte)item.Type;
            // The vTarget parameter is sent as the spawn position and vDir as the spawn direction,
            // each split into x, y and z floats.
            handler.Request.m_fSpawnPosX = vTarget.x;
            handler.Request.m_fSpawnPosY = vTarget.y;
            handler.Request.m_fSpawnPosZ = vTarget.z;
            handler.Request.m_fSpawnDirX = vDir.x;
            handler.Request.m_fSpawnDirY = vDir.y;
            handler.Request.m_fSpawnDirZ = vDir.z;
            handler.Request.m_iWeaponId = iWeaponId;

            // Passes true as the last argument, like TryPickUp and Login.
            game.RequestOperation(EType.TryAttack, handler, callback, true);
            return handler;
        }

        #endregion
    }
}
