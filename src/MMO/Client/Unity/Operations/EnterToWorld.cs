/*
 * Enters a world over the NetGame connection with an account id and token. SendRequest fills and
 * sends the request. When the reply arrives, OnStart copies the world name, tile size and corner
 * bounds into m_game.WorldData, then calls m_game.OnEnterToWorld with the assigned item id and
 * start position. The NetGame given to the handler is the one that receives both the world data
 * and the enter call.
 */
using System;
using MMO.Common;
using MMO.Common.Operations;
using UnityEngine;

namespace MMO.Client.Unity.Operations
{
    public class EnterToWorld : MMO.Common.Operations.EnterToWorld
    {
        static public Handler SendRequest(NetGame game, Int32 iAccountId, string strToken, 
           Action<IOperationHandler, EOpRet> callback = null)
        {
            var ret = new Handler(game);
            ret.Request.m_iAccountId = iAccountId;
            // The token is sent as given and is not hashed here, unlike the signed token built for
            // gold purchases.
            ret.Request.m_strToken = strToken;

            game.RequestOperation(MMO.Common.Operations.EType.EnterToWorld, ret, callback);
            return ret;
        }

        public class Handler : ClBaseOperationHandler<MMO.Common.Operations.EnterToWorld.Request, MMO.Common.Operations.EnterToWorld.Response>
        {
            NetGame m_game;

            public Handler(NetGame game)
                : base(new MMO.Common.Operations.EnterToWorld.Request(), new MMO.Common.Operations.EnterToWorld.Response())
            {
                m_game = game;
            }

            /// <summary>
            /// WorldData is filled in before OnEnterToWorld runs, so that handler can already read
            /// the world name, tile size and bounds. Each vector is stored as a three-element array
            /// in X, Y, Z order.
            /// </summary>
            public override EOpRet OnStart()
            {
                m_game.WorldData.Name = this.Response.m_strWorldName;
                m_game.WorldData.TileDimensions = new float[] { Response.m_fTileDimensionsX, Response.m_fTileDimensionsY, Response.m_fTileDimensionsZ };
                m_game.WorldData.TopLeftCorner = new float[] { Response.m_fTopLeftX, Response.m_fTopLeftY, Response.m_fTopLeftZ };
                m_game.WorldData.BottomRightCorner = new float[] { Response.m_fBottomRightX, Response.m_fBottomRightY, Response.m_fBottomRightZ };
                // The bounds are kept as float arrays in WorldData. The start position becomes a
                // Vector3 because it goes straight to OnEnterToWorld.
                Vector3 vPos = new Vector3(Response.m_fPositionX, Response.m_fPositionY, Response.m_fPositionZ);

                m_game.OnEnterToWorld(this.Response.m_itemId, vPos);
                return EOpRet.SUCCESS;
            }
        }
    }
}
