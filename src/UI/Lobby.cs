using Core;
using MMO.Client.Unity.Operations;
using Reseption;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The lobby scene: asks the reception for a game with the selected vehicle, connects to the
    /// game server that the reception names and loads the level once it is reached.
    /// </summary>
    public class Lobby : MonoBehaviour
    {
        /// <summary>
        /// Set by the character selection before "Lobby" loads.
        /// </summary>
        public static int SelectedVehicle { get; set; }

        private string m_strLevelName;

        void Start()
        {
            RcClient.Instance.Rc.OnRequestJoinGame += OnRequestJoinGame;
            GameRequest.SendRequest(RcClient.Instance.Rc, SelectedVehicle);
        }

        void OnDestroy()
        {
            RcClient.Instance.Rc.OnRequestJoinGame -= OnRequestJoinGame;
            Game.Instance.OnConnectingResult -= OnConnectingResult;
        }

        void OnRequestJoinGame(string strHost, string strLevelName)
        {
            m_strLevelName = strLevelName;
            Game.Instance.OnConnectingResult += OnConnectingResult;
            Game.Instance.Init(new GameSettings { ServerAddress = strHost, WorldName = strLevelName });
        }

        void OnConnectingResult(bool bConnected)
        {
            Game.Instance.OnConnectingResult -= OnConnectingResult;
            Application.LoadLevel(bConnected ? m_strLevelName : "SelectCharacter");
        }
    }
}
