/*
 * Reports a detected cheat over the NetGame connection rather than through Rc. SendRequest fills
 * the request with the item id, cheat type and position, passes it to game.RequestOperation with
 * the optional callback, and returns the handler. OnStart touches no game state.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using UnityEngine;

namespace MMO.Client.Unity.Operations
{
    public class Cl2Sv_CheatsDetected : MMO.Common.Operations.Cl2Sv_CheatsDetected
    {
        /// <summary>
        /// Reports a detected cheat with the item id and world position. The handler ignores the
        /// reply, so sending is fire-and-forget unless a callback is given.
        /// </summary>
        static public Handler SendRequest(NetGame game, String strItemId, ECheatType eType, Vector3 vPos,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(game);
            ret.Request.m_itemId = strItemId;
            // The cheat type travels as a single byte, so the receiver sees the enum's numeric
            // value, not its name.
            ret.Request.m_cheatType = (byte)eType;

            // The position is flattened into three float fields, one per axis, in X, Y, Z order.
            ret.Request.m_fPosX = vPos.x;
            ret.Request.m_fPosY = vPos.y;
            ret.Request.m_fPosZ = vPos.z;

            game.RequestOperation(MMO.Common.Operations.EType.Cl2Sv_CheatsDetected, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.Cl2Sv_CheatsDetected.Request, MMO.Common.Operations.Cl2Sv_CheatsDetected.Response>
        {
            NetGame m_game;

            public Handler(NetGame game)
                : base(new MMO.Common.Operations.Cl2Sv_CheatsDetected.Request(), new MMO.Common.Operations.Cl2Sv_CheatsDetected.Response())
            {
                m_game = game;
            }

            public override EOpRet OnStart()
            {
                return EOpRet.SUCCESS;
            }
        }
    }
}
