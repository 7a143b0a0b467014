/*
 * Idle state used after the connection is lost: activation, deactivation and update do nothing.
 * Events, operation responses and status changes all return false, so while this state is active
 * nothing counts as handled and no further state switch happens from here.
 */
using ExitGames.Client.Photon;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity.GameStates
{
    public class Disconnected : IGameState
    {
        private NetGame m_game;

        /// <summary>
        /// Instances are made only through this factory, because the constructor is protected.
        /// </summary>
        public static IGameState Create(NetGame game)
        {
            return new Disconnected(game);
        }

        public GameState State
        {
            get { return GameState.Disconnected; }
        }

        protected Disconnected(NetGame game)
        {
            m_game = game;
        }

        public void OnActivate()
        {
            
        }

        public void OnDeactivate()
        {
            
        }

        public void OnUpdate()
        {
            
        }

        public bool OnEventReceive(EventData eventData)
        {
            return false;
        }

        public bool OnOperationResponse(OperationResponse operationResponse)
        {
            return false;
        }

        public bool OnStatusChanged(StatusCode statusCode)
        {
            return false;  
        }
    }
}
