/*
 * State used while a connection attempt is pending. Events and operation responses are not
 * processed and return false. The only thing it reacts to is a status change: a successful connect
 * switches the game to connected, and any of five failure codes switches it to disconnected.
 */
using ExitGames.Client.Photon;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.Operations;

namespace MMO.Client.Unity.GameStates
{
    public class WaitingForConnect : IGameState
    {
        private NetGame m_game;

        public static IGameState Create(NetGame game)
        {
            return new WaitingForConnect(game);
        }

        public GameState State
        {
            get { return GameState.WaitForConnect; }
        }

        protected WaitingForConnect(NetGame game)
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

        /// <summary>
        /// Server data that arrives before the connect status is reported as not handled.
        /// </summary>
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
            // Connect moves the game to the connected state. The five failure codes, the same set
            // Connected treats as a lost session, move it to disconnected; any other status
            // returns false.
            switch (statusCode)
            {
                case StatusCode.Connect:
                    {
                        m_game.SetConnected();
                        return true;
                    }
                case StatusCode.Disconnect:
                case StatusCode.ExceptionOnConnect:
                case StatusCode.DisconnectByServerLogic:
                case StatusCode.DisconnectByServerReasonUnknown:
                case StatusCode.SecurityExceptionOnConnect:
                    {
                        m_game.SetDisconnected(statusCode);
                        return true;
                    }
            }
            return false;
        }
    }
}
