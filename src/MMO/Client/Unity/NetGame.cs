/*
 * Client session hub that listens to the Photon peer and passes its events, operation responses
 * and status changes to the current game state object. It also caches every known item by type and
 * id. The connection goes from Disconnected to WaitingForConnect in Init, then to Connected in
 * SetConnected. OnUpdate must be called regularly so the peer is serviced and the state ticks.
 * Entering the world creates the local MyItem avatar, and the static Instance points at the most
 * recently constructed game.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MMO.Common;
using MMO.Common.NetData;

using ExitGames.Client.Photon;
using UnityEngine;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.GameStates;
using MMO.Client.Unity.World;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;

namespace MMO.Client.Unity
{
    public class NetGame : IPhotonPeerListener
    {
        public static NetGame Instance { get; set; }

        private IGameListener m_listener;
        private NetSettings m_settings; 
        private IGameState m_state;

        private Peer m_peer;
        private MyItem m_avatar;
        /// <summary>
        /// Two-level cache keyed by item type, then item id. AddItem creates inner maps on demand,
        /// and RemoveItem drops an inner map once it empties.
        /// </summary>
        private readonly Dictionary<EItemType, Dictionary<String, Item>> m_itemCache = new Dictionary<EItemType, Dictionary<string, Item>>();

        public StaticData.Data Db { get { return StaticDb.Instance; } }
        public MyItem Avatar { get { return m_avatar; } }
        public WorldData WorldData { get; private set; }
        public Dictionary<EItemType, Dictionary<String, Item>> Items { get { return m_itemCache; } }
        public GameState State { get { return m_state.State; } }
        public IGameListener GameListener { get { return m_listener; } }
        public OperationsManager OpManager { get { return m_peer.OpManager; } }
        public int ServerTime { get { return m_peer.ServerTimeInMilliSeconds; } }
        
        /// <summary>
        /// Setting deactivates the old state before activating the new one; the first assignment
        /// has no old state to deactivate.
        /// </summary>
        private IGameState CurrState
        {
            set
            {
                if (m_state != null)
                {
                    m_state.OnDeactivate();
                }
                m_state = value;
                m_state.OnActivate();
            }

            get { return m_state; }
        }

        public Scene Scene { get; private set; }
        public IPoolObjectsFactory PoolObjectsFactory { get; set; }
        public int PingTime { get { return m_peer.RoundTripTime; } }

        public NetGame(IGameListener listener, NetSettings settings)
        {
            m_listener = listener;
            m_settings = settings;

            // A state is set first so State never reads null. Starting in Disconnected also keeps
            // OnUpdate from servicing the peer before Init supplies it.
            CurrState = Disconnected.Create(this);
            WorldData = new WorldData();

            Instance = this;
        }

        public bool Init(Peer photonPeer)
        {
            m_peer = photonPeer;
            // The state switches before Connect is attempted; if Connect fails, the state stays
            // WaitingForConnect and false is returned.
            CurrState = WaitingForConnect.Create(this);
            if (!photonPeer.Connect(m_settings.ServerAddress, m_settings.ApplicationName))
            {
                return false;
            }
            return true;
        }

        public void OnGameEnd(GameEnd data)
        {
            // Avatar must already exist, since its id is passed along.
            Rc.Instance.OnGameEnd(data, Avatar.Id);
            Scene.RulesImpl.OnGameEnd(data);
        }
        
        public bool TryGetItem(EItemType itemType, string itemid, out Item item)
        {
            Dictionary<String, Item> items;
            // An unknown type and an unknown id both give false and a null item.
            if (m_itemCache.TryGetValue(itemType, out items))
            {
                return items.TryGetValue(itemid, out item);
            }
            item = null;
            return false;
        }
        
        public void OnEnterToWorld(String itemId, Vector3 vPos)
        {
            m_avatar = new MyItem(itemId, EItemType.Avatar, this);
            // The avatar gets its interest area, position and initial property request before it
            // joins the cache and the listener hears about it.
            m_avatar.AddVisibleInterestArea(0);
            m_avatar.Teleport(vPos, 0f);
            m_avatar.GetInitialProperties();
            AddItem(m_avatar);
           
            GameListener.OnSpawnLocalPlayer(this, m_avatar, "", vPos);
        }

        public void AddItem(Item item)
        {
            Dictionary<string, Item> items;
            if (!Items.TryGetValue(item.Type, out items))
            {
                items = new Dictionary<string, Item>();
                Items.Add(item.Type, items);
            }

            // Dictionary.Add throws if an item with the same type and id is already cached.
            items.Add(item.Id, item);
            m_listener.OnItemAdded(this, item);
        }

        public bool RemoveItem(Item item)
        {
            Dictionary<string, Item> items;
            // Destroy and the removal callback run only for items actually in the cache; otherwise
            // the method returns false.
            if (m_itemCache.TryGetValue(item.Type, out items) && items.Remove(item.Id))
            {
                if (items.Count == 0)
                {
                    m_itemCache.Remove(item.Type);
                }
                item.Destroy();
                m_listener.OnItemRemoved(this, item);
                return true;
            }
            return false;
        }

        public void SetActiveScene(Scene scene)
        {
            this.Scene = scene;
        }

        public bool RequestOperation(MMO.Common.Operations.EType eType, IOperationHandler handler, Action<IOperationHandler, EOpRet> finishCallback, bool bReliable = false)
        {
            // Before Init there is no peer, so every request is refused.
            if(m_peer == null)
                return false;

            bool isOpRequested = m_peer.OpManager.RequestOperation(eType, handler, finishCallback, bReliable);
            if (!isOpRequested)
            {
                m_listener.LogDebug(this, "Invalid operation request! " + eType.ToString());
            }
            return isOpRequested;
        }

        public void EnterToWorld()
        {
            MMO.Client.Unity.Operations.EnterToWorld.SendRequest(this, Rc.Instance.AccountId, Rc.Instance.Token, null);
        }

        public void OnUpdate()
        {
            // While disconnected the peer is not serviced, so no peer callbacks arrive until Init
            // changes the state.
            if (State != GameState.Disconnected)
            {
                m_peer.Service();
                CurrState.OnUpdate();
            }
        }
        #region IPhotonPeerListener members
        public void SetConnected()
        {
            CurrState = Connected.Create(this);
            m_listener.OnConnect(this);
            GameListener.LogDebug(this, "Logining...");
        }

        public void SetDisconnected(StatusCode statusCode)
        {
            // The peer is disconnected, and after the state switches it is serviced once more, so
            // callbacks from that final service reach the Disconnected state.
            m_peer.Disconnect();
            GameListener.LogDebug(this, "Disconnected");
            CurrState = Disconnected.Create(this);
            m_listener.OnDisconnect(this, statusCode);
            
            m_peer.Service();
        }

        public void DebugReturn(DebugLevel level, string message)
        {
            if (m_listener.IsDebugLogEnabled)
            {
                m_listener.LogDebug(this, message);
            }
        }

        public void OnEvent(EventData eventData)
        {
            // Each callback is delegated to the current state; a false return means the state did
            // not handle it, which is only logged as an error.
            if (!CurrState.OnEventReceive(eventData))
            {
                m_listener.LogError(this, "Unexpected event! State:" + CurrState.State.ToString() + " EVENT:" + eventData.ToString());
            }
        }

        public void OnOperationResponse(OperationResponse operationResponse)
        {
            if (!CurrState.OnOperationResponse(operationResponse))
            {
                m_listener.LogError(this, "Unexpected OperationResponse! State:" + CurrState.State.ToString() + " OP:" + operationResponse.ToString());
            }
        }

        public void OnStatusChanged(StatusCode statusCode)
        {
            if (!CurrState.OnStatusChanged(statusCode))
            {
                m_listener.LogError(this, "Unexpected StatusChanged! State:" + CurrState.State.ToString() + " STATUS:" + statusCode.ToString());
            }
        }
        #endregion
        
    }
}
