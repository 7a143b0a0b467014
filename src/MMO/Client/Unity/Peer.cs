/*
 * Photon peer used by the client. When constructed it registers SItemInfo for custom
 * serialization, sets the channel count from NetSettings and creates its own OperationsManager. It
 * also records whether it was created for Rc.
 */
using System;
using ExitGames.Client.Photon;
using MMO.Common;
using MMO.Common.Operations;
using Object = UnityEngine.Object;

namespace MMO.Client.Unity
{
    public class Peer : PhotonPeer
    {
        private OperationsManager m_operationManager;

        //--------------------------------------------------------------------------------------------------------
        public OperationsManager OpManager
        {
            get
            {
                return m_operationManager;
            }
        }

        public bool IsRc
        {
            get;
            private set;
        }

        //--------------------------------------------------------------------------------------------------------
        public Peer(IPhotonPeerListener listener, ConnectionProtocol protocolType, bool bToRc)
            : base(listener, protocolType)
        {
            // register the custom-type de/serialization methods:
            PhotonPeer.RegisterType(typeof(SItemInfo), 105, CastomSerialization<SItemInfo>.Serialize, CastomSerialization<SItemInfo>.Deserialize);
            // This copies the static value as it is right now, so a later change to NetSettings
            // does not affect a peer that already exists.
            this.ChannelCount = NetSettings.ChannelCount;

            // The manager is created last, after the channel count is set, and gets this peer.
            m_operationManager = new OperationsManager(this);
            IsRc = bToRc;
        }
    }
}
