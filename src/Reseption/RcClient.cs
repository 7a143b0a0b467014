/*
 * Keeps one reception client for the app. On first use, Instance builds an Rc, with an address
 * from MMO_RECEPTION or the static server table, and a UDP peer. OnUpdate pumps Rc. Through the
 * IRcListener callbacks, a connection sends the login, OnLogining loads the SelectCharacter level
 * and a disconnect is only logged. Disconnect clears the instance, so the next access builds a new
 * client and reads the address again.
 */
using System;
using System.Linq;
using ExitGames.Client.Photon;
using MMO.Client.Unity;
using MMO.Client.Unity.GameStates;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using UnityEngine;

namespace Reseption
{
    /// <summary>
    /// Starts the reception side: connects Rc to the reception server, logs in once connected and
    /// loads the character selection after the login.
    /// </summary>
    public class RcClient : IRcListener
    {
        private static RcClient s_instance;
        private Peer m_peer;

        public static RcClient Instance
        {
            get
            {
                // Created on first use; Disconnect drops it, so the next use connects anew.
                if (s_instance == null)
                {
                    s_instance = new RcClient();
                }
                return s_instance;
            }
        }

        public Rc Rc { get; private set; }

        private RcClient()
        {
            NetSettings settings = new NetSettings();
            settings.ApplicationName = "MMOReseption";
            settings.ServerAddress = ReseptionAddress();

            Rc = new Rc(this, settings);
            // Rc is created first because the peer takes it, and Rc.Init then receives the peer.
            m_peer = new Peer(Rc, ConnectionProtocol.Udp, true);
            Rc.Init(m_peer);
        }

        /// <summary>
        /// The "reseption" row of the server table; MMO_RECEPTION (host:port) overrides it.
        /// </summary>
        private static string ReseptionAddress()
        {
            string strAddress = Environment.GetEnvironmentVariable("MMO_RECEPTION");
            if (!string.IsNullOrEmpty(strAddress))
            {
                return strAddress;
            }

            // First throws when no server_type row is named "reseption" or no server row has that
            // type. It is reached only when MMO_RECEPTION is unset or empty.
            long typeId = StaticDb.Instance.server_type.First(t => t.Value.name.Value == "reseption").Key;
            StaticData.server server = StaticDb.Instance.server.Values.First(s => s.server_type_id.Value == typeId);
            return server.ip.Value + ":" + server.port.Value;
        }

        public void OnUpdate()
        {
            Rc.Update();
        }

        public void Disconnect()
        {
            m_peer.Disconnect();
            // Rc is pumped once more after the disconnect request, before the instance is dropped.
            Rc.Update();
            s_instance = null;
        }

        #region IRcListener
        public void OnConnect()
        {
            // Logs in with the fixed client credentials and the device's identifier and model as
            // soon as the connection is made.
            Login.SendRequest(Rc,
                Connected.s_strClientLogin,
                Connected.s_strClientPassword,
                "",
                SystemInfo.deviceUniqueIdentifier,
                SystemInfo.deviceModel,
                Login.ELoginFrom.PASSWORD,
                true);
        }

        public void OnLogining(int iAccountId, string strToken)
        {
            // The account id and token are not kept here; the login only moves the app to the
            // character selection.
            Application.LoadLevel("SelectCharacter");
        }

        public void OnDisconnect(StatusCode returnCode)
        {
            Debug.Log("Reception disconnected: " + returnCode);
        }
        #endregion IRcListener
    }
}
