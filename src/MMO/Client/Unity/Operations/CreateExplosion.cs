/*
 * Reports an explosion through a NetGame rather than an Rc. SendRequest sends the item's id and
 * type, the position split into three floats, and the bullet id. OnStart turns the reply's success
 * flag into the EOpRet that the callback receives.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using UnityEngine;

namespace MMO.Client.Unity.Operations
{
    public class CreateExplosion : MMO.Common.Operations.CreateExplosion
    {
        static public Handler SendRequest(NetGame game, Item item, Vector3 vPos, String bulletId,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(game);
            ret.Request.m_itemId = item.Id;
            // The type is cast to a single Byte, so its value must lie between 0 and 255 to arrive
            // unchanged.
            ret.Request.m_itemType = (Byte)item.Type;

            // The Vector3 is not sent as one value; each axis goes into its own float field.
            ret.Request.m_fPosX = vPos.x;
            ret.Request.m_fPosY = vPos.y;
            ret.Request.m_fPosZ = vPos.z;
            ret.Request.m_bulletItemId = bulletId;

            game.RequestOperation(MMO.Common.Operations.EType.CreateExplosion, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.CreateExplosion.Request, MMO.Common.Operations.CreateExplosion.Response>
        {
            NetGame m_game;

            public Handler(NetGame game)
                : base(new MMO.Common.Operations.CreateExplosion.Request(), new MMO.Common.Operations.CreateExplosion.Response())
            {
                m_game = game;
            }

            public override EOpRet OnStart()
            {
                // A failed reply returns FAULED instead of SUCCESS, so callers can tell rejected
                // explosions apart through the EOpRet passed to the callback.
                if (!this.Response.m_bSuccess)
                {
                    return EOpRet.FAULED;
                }

                return EOpRet.SUCCESS;
            }
        }
    }
}
