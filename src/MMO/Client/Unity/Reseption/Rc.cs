/*
 * Client side of the reception server connection over Photon. The constructor publishes the object
 * as `Instance`, and `Init` starts the connection and registers every operation handler the client
 * can send. After that, `Update` has to be called repeatedly, because Photon delivers
 * `OnStatusChanged`, `OnEvent` and `OnOperationResponse` only from inside `Service`. Incoming
 * events are decoded by `Data.ReadData`, which asks this object, as `IEventDataDb`, for a typed
 * handler. Each handler updates cached account state (chat, friends, group, item upgrades, sales)
 * and then raises the matching public callback. The gold, money and XP setters raise change
 * callbacks with the old and new values.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.Common.NetData;
using MMO.DbProxy;
using UnityEngine;
using DebugLevel = ExitGames.Client.Photon.DebugLevel;
using GameRequest = MMO.Client.Unity.Operations.GameRequest;

namespace MMO.Client.Unity.Reseption
{
    /// <summary>
    /// Holds the account state that the reception events change. The public `Action` fields are the
    /// outward notifications: each one is invoked only when it has a subscriber.
    /// </summary>
    public class Rc : IPhotonPeerListener, IEventDataDb
    {
        /// <summary>
        /// Told about connect and disconnect in `OnStatusChanged`. The same reference is exposed
        /// through `Listener`.
        /// </summary>
        private IRcListener m_listener;
        private NetSettings m_settings;
        /// <summary>
        /// Stays null until `Init` runs, so `Update` and `RequestOperation` do nothing before then.
        /// </summary>
        private Peer m_peer;
        public Group Group { get; private set; }

        public static Rc Instance { get; set; }

        /// <summary>
        /// Called with the host and the level name carried by the join-game event.
        /// </summary>
        public System.Action<string, string> OnRequestJoinGame;
        public System.Action<int, int> OnGoldChanges;
        public System.Action<string, int> OnStartSales;
        public System.Action<int, int> OnXpChanges;
        public System.Action<int, int> OnMoneyChanges;
        public System.Action<SChatMessage> OnChatMessageResponce;
        public System.Action<Rc2Cl_AddFriendRequest> OnAddFriendRequest;
        public System.Action<Rc2Cl_ChangeFriendState> OnChangeFriendState;
        public System.Action<Rc2Cl_ChangeGroupState> OnChangeGroupState;
        public System.Action<Rc2Cl_GroupRequest> OnGroupRequest;
        public System.Action<Rc2Cl_ChangeItemUpgrade> OnChangeItemUpgrade;
        public SalesInfo SalesInfo { get; set; }

        /// <summary>
        /// Returns the live set, not a copy. The chat handler adds a channel id whenever a text
        /// message arrives, and nothing in this class removes ids, so clearing it is up to the code
        /// that reads it.
        /// </summary>
        public HashSet<int> NotReadedMessages
        {
            get { return m_arNewMessagesInChannels; }
        }

        public List<StaticData.item> Items { get; set; }
        public List<FriendInfo> Friends { get; set; }

        private int m_iGoldsCount;

        /// <summary>
        /// The setter invokes `OnGoldChanges` before it stores the value, so a subscriber that
        /// reads `Golds` still sees the old amount. For example, going from 100 to 150 calls
        /// `OnGoldChanges(100, 150)`. Setting the same value, or having no subscriber, skips the
        /// callback, but the value is still stored.
        /// </summary>
        public int Golds
        {
            get
            {
                return m_iGoldsCount;
            }
            set
            {
                if (m_iGoldsCount != value && OnGoldChanges != null)
                {
                    OnGoldChanges(m_iGoldsCount, value);
                }
                m_iGoldsCount = value;
            }
        }

        public int SelectedVechicleId { get; set; }

        private int m_iMoneyCount;
        /// <summary>
        /// Same pattern as `Golds`: `OnMoneyChanges` gets the old and new values before the field
        /// changes, and only when they differ.
        /// </summary>
        public int Money
        {
            get
            {
                return m_iMoneyCount;
            }
            set
            {
                if (m_iMoneyCount != value && OnMoneyChanges != null)
                {
                    OnMoneyChanges(m_iMoneyCount, value);
                }
                m_iMoneyCount = value;
            }
        }

        private int m_iXpCount;
        /// <summary>
        /// Same pattern as `Golds`: `OnXpChanges` gets the old and new values before the field
        /// changes, and only when they differ.
        /// </summary>
        public int Xp
        {
            get { return m_iXpCount; }
            set
            {
                if (m_iXpCount != value && OnXpChanges != null)
                {
                    OnXpChanges(m_iXpCount, value);
                }
                m_iXpCount = value;
            }
        }

        public IRcListener Listener
        {
            get { return m_listener; }
        }

        /// <summary>
        /// Moves from `DISCONNECT` to `WAITING_FOR_CONNECT` once `Init` issues the connect. It
        /// becomes `CONNECT` on `StatusCode.Connect` and returns to `DISCONNECT` on any of the
        /// disconnect codes.
        /// </summary>
        public ERcConnectState ConnectState { get; private set; }
        public int AccountId { get; set; }
        public string UserName { get; set; }
        public string Token { get; set; }
        public int ChatBannedMinutesTime { get; set; }
        public int AccountType { get; set; }
        /// <summary>
        /// Time.time of the last login, and the account's age in seconds at that moment.
        /// </summary>
        public float LoginTime { get; set; }
        public int AccountCreateSecondsTime { get; set; }
        /// <summary>
        /// Overwrites the static `Instance`, so the Rc constructed most recently is the one other
        /// code reaches.
        /// </summary>
        public Rc(IRcListener listener, NetSettings settings)
        {
            m_listener = listener;
            m_settings = settings;
            Instance = this;
            ConnectState = ERcConnectState.DISCONNECT;

            ActiveUpgrade = null;
        }

        /// <summary>
        /// Returns false without registering anything, and leaves `ConnectState` unchanged, when
        /// `Connect` refuses to start. `Connect` returns before the connection is made, and
        /// responses are dispatched only from `Service`, so these handlers are in place before any
        /// reply can be processed.
        /// </summary>
        public bool Init(Peer photonPeer)
        {
            m_peer = photonPeer;
            m_peer.DisconnectTimeout = 40000;
            if (!photonPeer.Connect(m_settings.ServerAddress, "MMOReseption"))
                return false;

            ConnectState = ERcConnectState.WAITING_FOR_CONNECT;
            m_peer.OpManager.Register(new Login());
            m_peer.OpManager.Register(new GameRequest());
            m_peer.OpManager.Register(new TryBuyVehicle());
            m_peer.OpManager.Register(new Cl2Rc_StartRevardedAds());
            m_peer.OpManager.Register(new Cl2Rc_FinishRevardedAds());
            m_peer.OpManager.Register(new Cl2Rc_TryChangeName());
            m_peer.OpManager.Register(new Cl2Sv_BuyGolds());

            m_peer.OpManager.Register(new Cl2Rc_ChatMessage());
            m_peer.OpManager.Register(new Cl2Rc_ChatState());
            m_peer.OpManager.Register(new Cl2Rc_ChatBan());

            m_peer.OpManager.Register(new Cl2Rc_FindFriend());
            m_peer.OpManager.Register(new Cl2Rc_GetUserInfo());
            m_peer.OpManager.Register(new Cl2Rc_TryAddFriend());
            m_peer.OpManager.Register(new Cl2Rc_AddFriendSuccess());

            m_peer.OpManager.Register(new Cl2Rc_TryAddToGroup());
            m_peer.OpManager.Register(new Cl2Rc_AddToGroupSuccess());
            m_peer.OpManager.Register(new Cl2Rc_GroupAction());

            m_peer.OpManager.Register(new Cl2Rc_TryStartUpgrade());
            m_peer.OpManager.Register(new Cl2Rc_TryEndUpgrade());
            return true;
        }

        /// <summary>
        /// Pumps the peer. Photon's callbacks into this class happen only inside this call.
        /// </summary>
        public void Update()
        {
            if (m_peer != null)
                m_peer.Service();
        }

        /// <summary>
        /// Looks up the avatar's entries in the game-end data. Adding through the `Golds` and `Xp`
        /// properties fires their change callbacks. An avatar with no entry leaves that value
        /// unchanged.
        /// </summary>
        public void OnGameEnd(GameEnd data, string strAvatarId)
        {
            if (data.m_arAddGolds.ContainsKey(strAvatarId))
            {
                Golds += (int)data.m_arAddGolds[strAvatarId];
            }

            if (data.m_arXp.ContainsKey(strAvatarId))
            {
                Xp += (int)data.m_arXp[strAvatarId];
            }
        }

        public ActiveUpgrade ActiveUpgrade { get; set; }

        public void TryBuyVehicle(int iVehicleId, string orderId, string signature, string strSaleToken, System.Action<IOperationHandler, EOpRet> callback = null)
        {
            Operations.TryBuyVehicle.SendRequest(this, iVehicleId, orderId, signature, strSaleToken, callback);
        }

        /// <summary>
        /// Both purchase methods go through `Cl2Sv_BuyGolds`. `TryBuyMoney` passes the order id and
        /// signature with the flag set to false; `TryBuyGold` passes empty strings with the flag
        /// set to true.
        /// </summary>
        public void TryBuyMoney(int iCount, string orderId, string signature, System.Action<IOperationHandler, EOpRet> callback = null)
        {
            Cl2Sv_BuyGolds.SendRequest(this, orderId, signature, iCount, false, callback);
        }

        public void TryBuyGold(int iCount, System.Action<IOperationHandler, EOpRet> callback = null)
        {
            Cl2Sv_BuyGolds.SendRequest(this, "",  "", iCount, true, callback);
        }

        /// <summary>
        /// Stores, per channel id, only messages of the text type, in the order they arrived.
        /// </summary>
        private Dictionary<int, List<SChatMessage>> m_arChatMessages = new Dictionary<int, List<SChatMessage>>();
        private HashSet<int> m_arNewMessagesInChannels = new HashSet<int>();

        public void TryBanChat(int iChannel, string strName, string strMessage, int iHours, int iAccId)
        {
            Cl2Rc_ChatBan.SendRequest(this, iChannel, strName, strMessage, iHours, iAccId, null);
        }

        /// <summary>
        /// Returns false when `Init` has not run, or when the operation manager rejects the
        /// request. A rejection is also logged with the operation type.
        /// </summary>
        public bool RequestOperation(MMO.Common.Operations.EType eType, IOperationHandler handler, System.Action<IOperationHandler, EOpRet> finishCallback, bool bReliable = false)
        {
            if (m_peer == null)
                return false;

            bool isOpRequested = m_peer.OpManager.RequestOperation(eType, handler, finishCallback, bReliable);
            if (!isOpRequested)
            {
                Debug.Log("Invalid operation request! " + eType.ToString());
            }

            return isOpRequested;
        }

        public void DebugReturn(DebugLevel level, string message)
        {
            Debug.Log(level.ToString() + " : " + message);
        }

        /// <summary>
        /// `ReadData` uses this object's `IEventDataDb.Instance` to build a handler, and `Exec`
        /// runs the typed `OnEvent_` method. When reading yields nothing, the event code is logged
        /// as an error and the event is dropped.
        /// </summary>
        public void OnEvent(EventData eventData)
        {
            var evData = Data.ReadData(this, eventData.Parameters);
            if (evData != null)
            {
                evData.Exec();
                return;
            }

            Debug.LogError("RC_NET: Invalid reading event data! Event:" + ((EDataType)eventData.Code).ToString());
        }

        /// <summary>
        /// Hands the reply to the operation manager, which matches it to the pending request by
        /// operation code.
        /// </summary>
        public void OnOperationResponse(OperationResponse operationResponse)
        {
            m_peer.OpManager.OnOperationResponsed((MMO.Common.Operations.EType)operationResponse.OperationCode, operationResponse.Parameters, (ReturnCode)operationResponse.ReturnCode);
        }

        /// <summary>
        /// Status codes not listed here are ignored. Any disconnect also drops the cached `Group`
        /// before the listener is told.
        /// </summary>
        public void OnStatusChanged(StatusCode statusCode)
        {
            switch (statusCode)
            {
                    case StatusCode.Connect:
                    //on this stage we wait while client login finished.
                    ConnectState = ERcConnectState.CONNECT;
                    m_listener.OnConnect();
                    break;
                    case StatusCode.DisconnectByServer:
                    case StatusCode.DisconnectByServerLogic:
                    case StatusCode.TimeoutDisconnect:
                    case StatusCode.DisconnectByServerUserLimit:
                    case StatusCode.Disconnect:
                    ConnectState = ERcConnectState.DISCONNECT;
                    Group = null;
                    m_listener.OnDisconnect(statusCode);
                    break;
            }
        }

        /// <summary>
        /// For a known channel this returns the stored list itself, so changes made by the caller
        /// affect the cache. An unknown channel gets a new empty list that is not stored.
        /// </summary>
        public List<SChatMessage> GetChatMessages(int iChannelId)
        {
            List<SChatMessage> result;

            if (m_arChatMessages.TryGetValue(iChannelId, out result))
            {
                return result;
            }

            return new List<SChatMessage>();
        }

        /// <summary>
        /// Maps each reception event type to a handler bound to its private method. Any other type
        /// yields null.
        /// </summary>
        IEventHandler IEventDataDb.Instance(EDataType type)
        {
            switch (type)
            {
                    case EDataType.Rc2Cl_JoinGame:
                    return new EventHandler<Rc2Cl_JoinGame>(OnEvent_Rc2Cl_JoinGame);
                    case EDataType.Rc2Cl_StartSale:
                    return new EventHandler<Rc2Cl_StartSale>(OnEvent_Rc2Cl_StartSale);
                    case EDataType.Rc2Cl_ChatMessage:
                    return new EventHandler<Rc2Cl_ChatMessage>(OnEvent_Rc2Cl_ChatMessage);
                    case EDataType.Rc2Cl_AddFriendRequest:
                    return new EventHandler<Rc2Cl_AddFriendRequest>(OnEvent_Rc2Cl_AddFriendRequest);
                    case EDataType.Rc2Cl_ChangeFriendState:
                    return new EventHandler<Rc2Cl_ChangeFriendState>(OnEvent_Rc2Cl_ChangeFriendState);
                    case EDataType.Rc2Cl_ChangeGroupState:
                    return new EventHandler<Rc2Cl_ChangeGroupState>(OnEvent_Rc2Cl_ChangeGroupState);
                    case EDataType.Rc2Cl_GroupRequest:
                    return new EventHandler<Rc2Cl_GroupRequest>(OnEvent_Rc2Cl_GroupRequest);
                    case EDataType.Rc2Cl_ChangeItemUpgrade:
                    return new EventHandler<Rc2Cl_ChangeItemUpgrade>(OnEvent_Rc2Cl_ChangeItemUpgrade);
            }
            return null;
        }

        /// <summary>
        /// Each sale event replaces `SalesInfo` completely, so only the latest sale token and
        /// vehicle id are kept.
        /// </summary>
        private void OnEvent_Rc2Cl_StartSale(Rc2Cl_StartSale data)
        {
            SalesInfo = new SalesInfo();
            SalesInfo.token = data.m_saleToken;
            SalesInfo.vehicleId = data.m_vehicleId;
            if (OnStartSales != null)
            {
                OnStartSales(data.m_saleToken, data.m_vehicleId);
            }
        }

        private void OnEvent_Rc2Cl_JoinGame(Rc2Cl_JoinGame data)
        {
            if (OnRequestJoinGame != null)
            {
                OnRequestJoinGame(data.m_host, data.m_levelName);
            }
        }

        private void OnEvent_Rc2Cl_ChatMessage(Rc2Cl_ChatMessage data)
        {
            var message = new SChatMessage
                                 {
                                     m_iAccId = data.m_messagerAccId,
                                     m_iChannelId = data.m_channelId,
                                     m_strName = data.m_name,
                                     m_strMessage = data.m_message,
                                     m_iMessageId = data.m_messageId,
                                     m_iAccountType = data.m_accountType,
                                     m_eType = (MMO.Common.Operations.EChatMessageType) data.m_messageType,
                                 };

            //calculate date
            System.DateTime nowDateTime = System.DateTime.UtcNow;
            // `m_time` is compared with the current UTC minute of the day to get an offset in
            // minutes, which is then applied to local time. For example, with `m_time` 600 and a
            // UTC time of 10:05 the offset is -5, so a local time of 13:05 is shown as 13:00.
            double timeDelta = data.m_time - (nowDateTime.Hour*60 + nowDateTime.Minute);

            System.DateTime time = System.DateTime.Now.AddMinutes(timeDelta);
            // Builds hour:minute text. Minutes below 10 get a leading zero; hours are not padded.
            message.m_strTime = time.Hour + ":" + (time.Minute < 10 ? "0" + time.Minute : time.Minute.ToString());

            if (data.m_messageType == (byte)MMO.Common.Operations.EChatMessageType.Text) //text
            {
                List<SChatMessage> list;
                if (!m_arChatMessages.TryGetValue(data.m_channelId, out list))
                {
                    list = new List<SChatMessage>();
                    m_arChatMessages.Add(data.m_channelId, list);
                }

                // Replaces the server's message id with the message's index in its channel list:
                // the first text message in a channel gets 0. Messages of other types keep the
                // server id and are not stored, but they still reach `OnChatMessageResponce`.
                message.m_iMessageId = list.Count;

                list.Add(message);

                m_arNewMessagesInChannels.Add(data.m_channelId);
            }

            if (OnChatMessageResponce != null)
            {
                OnChatMessageResponce(message);
            }
        }

        private void OnEvent_Rc2Cl_AddFriendRequest(Rc2Cl_AddFriendRequest data)
        {
            if (OnAddFriendRequest != null)
            {
                OnAddFriendRequest(data);
            }
        }

        /// <summary>
        /// Updates the first friend whose id matches. If none matches, a new entry is added only
        /// when `m_friend` is true. The callback fires in every case.
        /// </summary>
        private void OnEvent_Rc2Cl_ChangeFriendState(Rc2Cl_ChangeFriendState data)
        {
            bool bRefreshed = false;
            foreach (var friend in Friends)
            {
                if (friend.id == data.m_friendId)
                {
                    friend.name = data.m_name;
                    friend.online = data.m_online;
                    bRefreshed = true;
                    break;
                }
            }

            if (!bRefreshed && data.m_friend)
            {
                Friends.Add(new FriendInfo { id = data.m_friendId, name = data.m_name, online = data.m_online });
            }

            if (OnChangeFriendState != null)
            {
                OnChangeFriendState(data);
            }
        }

        /// <summary>
        /// Without a group, only a `Create` command builds one, and other commands change nothing.
        /// With a group, `Leave` clears it and every other command, including `Create`, is passed
        /// to `Group.ProcessRcEvent`. The callback fires in every case.
        /// </summary>
        private void OnEvent_Rc2Cl_ChangeGroupState(Rc2Cl_ChangeGroupState data)
        {
            if (Group == null)
            {
                //create group
                if ((EGroupStateCommand)data.m_state == EGroupStateCommand.Create)
                {
                    Group = new Group(data.m_accId, data.m_name);
                }
            }
            else
            {
                if ((EGroupStateCommand) data.m_state == EGroupStateCommand.Leave)
                {
                    Group = null;
                }
                else
                {
                    Group.ProcessRcEvent(data);
                }
            }

            if (OnChangeGroupState != null)
            {
                OnChangeGroupState(data);
            }
        }

        private void OnEvent_Rc2Cl_GroupRequest(Rc2Cl_GroupRequest data)
        {
            if (OnGroupRequest != null)
            {
                OnGroupRequest(data);
            }
        }

        /// <summary>
        /// The callback runs before `Items` is updated, so subscribers still see the old upgrade
        /// levels there. Only the first item with a matching vehicle id is changed.
        /// </summary>
        private void OnEvent_Rc2Cl_ChangeItemUpgrade(Rc2Cl_ChangeItemUpgrade data)
        {
            if (OnChangeItemUpgrade != null)
            {
                OnChangeItemUpgrade(data);
            }

            foreach (var item in Items)
            {
                if (item.vehicle_id.Value == data.m_vehicleId)
                {
                    item.upgrade_armor.Value = data.m_upgradeArmor;
                    item.upgrade_engine.Value = data.m_upgradeEngine;
                    item.upgrade_gun.Value = data.m_upgradeGun;
                    item.upgrade_tower.Value = data.m_upgradeTower;
                    item.upgrade_track.Value = data.m_upgradeTrack;
                    break;
                }
            }
        }
    }
}
