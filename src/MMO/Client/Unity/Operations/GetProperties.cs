/*
 * Requests an item's properties over NetGame. SendRequest copies the item's id, type and property
 * revision into the request, sends it through game.RequestOperation, and returns the handler.
 * OnStart returns SUCCESS without reading the reply.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using UnityEngine;

namespace MMO.Client.Unity.Operations
{
    public class GetProperties : MMO.Common.Operations.GetProperties
    {
        /// <summary>
        /// Sends the item's current property revision, so the reply can be limited to what changed
        /// since then. The handler itself ignores the response.
        /// </summary>
        static public Handler SendRequest(NetGame game, Item item,
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(game);
            ret.Request.m_itemId = item.Id;
            // The item type is cast to a single byte, the same way CreateExplosion sends it.
            ret.Request.m_itemType = (Byte)item.Type;
            // The revision is read at send time, so any change to it after this call does not
            // reach the pending request.
            ret.Request.m_revision = item.PropertyRevision;

            game.RequestOperation(MMO.Common.Operations.EType.GetProperties, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.GetProperties.Request, MMO.Common.Operations.GetProperties.Response>
        {
            NetGame m_game;

            public Handler(NetGame game)
                : base(new MMO.Common.Operations.GetProperties.Request(), new MMO.Common.Operations.GetProperties.Response())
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
