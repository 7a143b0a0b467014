/*
 * Drives the client while it is connected to the game server. OnActivate registers the in-world
 * operations with the game's OpManager, and OnDeactivate unregisters the same set by operation
 * type. Incoming events are decoded by Data.ReadData, which receives this object; its Instance
 * method maps each data type to a handler bound to one of the private On* methods below. Those
 * methods look up items or the scene held by NetGame and update them. Operation responses go to
 * OpManager, and status codes that mean the link was lost switch the game to the disconnected
 * state.
 */
using ExitGames.Client.Photon;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.Operations;

namespace MMO.Client.Unity.GameStates
{
    public class Connected : IGameState, IEventDataDb
    {
        /// <summary>
        /// Static, so it is shared by every Connected instance. It is reset to zero on activation
        /// and incremented once per received event and once per operation response.
        /// </summary>
        private static int s_iCount = 0;
        private NetGame m_game;

        public static string s_strClientLogin = null;
        public static string s_strClientPassword = null;

        /// <summary>
        /// The constructor is protected, so instances are made through this factory; the state
        /// object keeps the game it was created for.
        /// </summary>
        public static IGameState Create(NetGame game)
        {
            return new Connected(game);
        }

        public GameState State
        {
            get { return GameState.Connected; }
        }

        protected Connected(NetGame game)
        {
            m_game = game;
        }

        public void OnActivate()
        {
            // This registration list must match the UnRegister calls in OnDeactivate; an operation
            // added here without its EType there stays registered after the state is left.
            m_game.OpManager.Register(new Operations.EnterToWorld());
            m_game.OpManager.Register(new Operations.Move());
            m_game.OpManager.Register(new Operations.LookToPoint());
            m_game.OpManager.Register(new Operations.TryAttack());
            m_game.OpManager.Register(new Operations.CreateExplosion());
            m_game.OpManager.Register(new Operations.GetProperties());
            m_game.OpManager.Register(new Operations.TryPickUp());
            m_game.OpManager.Register(new Operations.Cl2Sv_CheatsDetected());

            // Restarts the traffic count each time this state becomes active.
            s_iCount = 0;
        }

        public void OnDeactivate()
        {
            // Operations are removed by their EType, one per operation registered in OnActivate.
            m_game.OpManager.UnRegister(EType.EnterToWorld);
            m_game.OpManager.UnRegister(EType.Move);
            m_game.OpManager.UnRegister(EType.LookToPoint);
            m_game.OpManager.UnRegister(EType.TryAttack);
            m_game.OpManager.UnRegister(EType.CreateExplosion);
            m_game.OpManager.UnRegister(EType.GetProperties);
            m_game.OpManager.UnRegister(EType.TryPickUp);
            m_game.OpManager.UnRegister(EType.Cl2Sv_CheatsDetected);
        }

        /// <summary>
        /// Returns a handler wrapping the private method for the given data type, or null for any
        /// type not listed in the switch.
        /// </summary>
        public IEventHandler Instance(EDataType type)
        {
            switch (type)
            {
                case EDataType.ItemSubscribed:
                    return new EventHandler<ItemSubscribed>(OnEventItemSubscribed);
                case EDataType.ItemDestroyed:
                    return new EventHandler<ItemDestroyed>(OnEventItemDestroyed);
                case EDataType.ItemUnsubscribed:
                    return new EventHandler<ItemUnsubscribed>(OnEventItemUnsubscribed);
                case EDataType.ItemMoved:
                    return new EventHandler<ItemMoved>(OnEventItemMoved);
                case EDataType.ItemLookToPoint:
                    return new EventHandler<ItemLookToPoint>(OnEventItemLookToPoint);
                case EDataType.ItemChangeState:
                    return new EventHandler<ItemChangeState>(OnEventItemChangeState);
                case EDataType.ItemTeleport:
                    return new EventHandler<ItemTeleport>(OnEventItemTeleport);
                case EDataType.ItemProperties:
                    return new EventHandler<ItemProperties>(OnEventItemProperties);
                case EDataType.ItemPropertiesChanged:
                    return new EventHandler<ItemPropertiesChanged>(OnEventItemPropertiesChanged);

                case EDataType.SceneObjectReplication:
                    return new EventHandler<SceneObjectReplication>(OnEventSceneObjectReplication);
                case EDataType.SceneObjectEvent:
                    return new EventHandler<SceneObjectEvent>(OnEventSceneObjectEvent);
                case EDataType.CreateInteractor:
                    return new EventHandler<CreateInteractor>(OnEventCreateInteractor);
                case EDataType.DestroyInteractor:
                    return new EventHandler<DestroyInteractor>(OnEventDestroyInteractor);
                case EDataType.GameEnd:
                    return new EventHandler<GameEnd>(OnEventGameEnd);
            }

            return null;
        }

        public void OnUpdate()
        {
        }

        /// <summary>
        /// The count is taken before decoding, so events that fail to decode are counted too. The
        /// result is whatever the handler's Exec returns; without a handler the error is logged and
        /// false is returned.
        /// </summary>
        public bool OnEventReceive(EventData eventData)
        {
            ++s_iCount;

            IEventHandler handler = Data.ReadData(this, eventData.Parameters);
            if (handler != null)
                return handler.Exec();

            // The raw event code is cast to EDataType only so that the log shows a readable name.
            m_game.GameListener.LogError(m_game, "NET: Invalid reading event data! Event:" + ((EDataType)eventData.Code).ToString());

            return false;
        }

        public bool OnOperationResponse(OperationResponse operationResponse)
        {
            ++s_iCount;

            // The operation code and return code are cast to EType and ReturnCode, and OpManager's
            // result is returned unchanged as this state's answer.
            return m_game.OpManager.OnOperationResponsed((EType)operationResponse.OperationCode, operationResponse.Parameters, (ReturnCode)operationResponse.ReturnCode);
        }

        public bool OnStatusChanged(StatusCode statusCode)
        {
            // Each of these five codes ends the session: the game moves to disconnected and true
            // reports the status as handled. Every other status returns false.
            switch (statusCode)
            {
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

        /// <summary>
        /// Unknown items are ignored. For a known item, IsDestroyed is set to whatever RemoveItem
        /// returns.
        /// </summary>
        private void OnEventItemDestroyed(ItemDestroyed data)
        {
            Item item;
            if (m_game.TryGetItem(data.m_itemType.To<EItemType>(), data.m_itemId, out item))
                item.IsDestroyed = m_game.RemoveItem(item);
        }

        /// <summary>
        /// A known item only gains the interest area and is repositioned. An unknown item is
        /// created, but only if it is an avatar or a bullet.
        /// </summary>
        private void OnEventItemSubscribed(ItemSubscribed data)
        {
            Item item;
            if (m_game.TryGetItem(data.m_itemType.To<EItemType>(), data.m_itemId, out item) == true)
            {
                // The local player's own item becomes visible in the area at once, with no
                // property revision check.
                if (item.IsMine == true)
                {
                    item.AddSubscribedInterestArea(data.m_interestAreaId);
                    item.AddVisibleInterestArea(data.m_interestAreaId);
                }
                else
                {
                    // A foreign item whose cached property revision matches the server's becomes
                    // visible immediately. On a mismatch the area is only subscribed and fresh
                    // properties are requested; this method adds no visibility in that case.
                    if (data.m_propertiesRevision == item.PropertyRevision)
                    {
                        item.AddSubscribedInterestArea(data.m_interestAreaId);
                        item.AddVisibleInterestArea(data.m_interestAreaId);
                    }
                    else
                    {
                        item.AddSubscribedInterestArea(data.m_interestAreaId);
                        item.GetProperties();
                    }
                }
                //что бы небыло мигания при входе в зону которая уже видна - добавляеться в подписанных и в видимых включительно
                
                var position = new UnityEngine.Vector3(data.m_positionX, data.m_positionY, data.m_positionZ);
                // Every subscription of a known item moves it to the position and rotation carried
                // by the event.
                item.Teleport(position, data.m_rotation);

                return;
            }

            // Only players and bullets are built here; any other type is ignored.
            switch (data.m_itemType.To<EItemType>())
            {
                case EItemType.Avatar:
                    // A new item takes its id, type, owning avatar id and replication data from
                    // the event.
                    item = new ForeignItem(data.m_itemId, data.m_itemType.To<EItemType>(), m_game, data.m_avatarsItemId, data.m_replication);
                    break;
                case EItemType.Bullet:
                    item = new Bullet(data.m_itemId, data.m_itemType.To<EItemType>(), m_game, data.m_avatarsItemId, data.m_replication);
                    break;
                default:
                    return;
            }
            // The new item is placed before it is added to the game, and it is only subscribed to
            // the area, not made visible.
            var pos = new UnityEngine.Vector3(data.m_positionX, data.m_positionY, data.m_positionZ);
            item.Teleport(pos, data.m_rotation);
            m_game.AddItem(item);
            item.AddSubscribedInterestArea(data.m_interestAreaId);

            // Only avatars request their properties after creation; bullets do not.
            if (data.m_itemType == (byte)EItemType.Avatar)
                item.GetProperties();
        }

        /// <summary>
        /// The visible area is removed only when the subscribed area was actually removed. After
        /// that the item is removed from the game, and IsDestroyed records RemoveItem's result.
        /// </summary>
        private void OnEventItemUnsubscribed(ItemUnsubscribed data)
        {
            Item item;
            if (m_game.TryGetItem(data.m_itemType.To<EItemType>(), data.m_itemId, out item))
            {
                if (item.RemoveSubscribedInterestArea(data.m_interestAreaId))
                    item.RemoveVisibleInterestArea(data.m_interestAreaId);

                item.IsDestroyed = m_game.RemoveItem(item);
            }
        }

        /// <summary>
        /// The whole event is passed to Move, which reads the movement fields itself.
        /// </summary>
        private void OnEventItemMoved(ItemMoved data)
        {
            Item item;
            if (m_game.TryGetItem(data.m_itemType.To<EItemType>(), data.m_itemId, out item) == true)
            {
                item.Move(data);
            }
        }

        /// <summary>
        /// The three target coordinates are combined into one Unity vector that the item turns
        /// toward.
        /// </summary>
        private void OnEventItemLookToPoint(ItemLookToPoint data)
        {
            Item item;
            if (m_game.TryGetItem(data.m_itemType.To<EItemType>(), data.m_itemId, out item) == true)
            {
                var targetPos = new UnityEngine.Vector3(data.m_fTargetX, data.m_fTargetY, data.m_fTargetZ);

                item.LookTo(targetPos);
            }
        }
		
		/// <summary>
		/// The raw state numbers are cast to EItemStates and passed in new, old order.
		/// </summary>
		private void OnEventItemChangeState(ItemChangeState data)
		{
		    Item item;
		    if (m_game.TryGetItem(data.m_itemType.To<EItemType>(), data.m_itemId, out item) == true)
		    {
                item.OnChangeState((EItemStates)data.m_iNewState, (EItemStates)data.m_iOldState);
            }
	    }		

        /// <summary>
        /// Position and rotation are set directly from the event.
        /// </summary>
        private void OnEventItemTeleport(ItemTeleport data)
        {
            Item item;
            if (m_game.TryGetItem(data.m_itemType.To<EItemType>(), data.m_itemId, out item) == true)
            {
                var pos = new UnityEngine.Vector3(data.m_fTargetX, data.m_fTargetY, data.m_fTargetZ);
                item.Teleport(pos, data.m_fRotation);
            }
        }

        /// <summary>
        /// This is the full property set together with its revision id. The stored revision is what
        /// OnEventItemSubscribed compares against.
        /// </summary>
        private void OnEventItemProperties(ItemProperties data)
        {
            Item item;
            if (m_game.TryGetItem(data.m_itemType.To<EItemType>(), data.m_itemId, out item) == true)
            {
                item.OnSetPropertiesFromSv(data.m_properties, data.m_revisionId);
            }
        }

        /// <summary>
        /// Only the changed values arrive here, along with the revision they produce.
        /// </summary>
        private void OnEventItemPropertiesChanged(ItemPropertiesChanged data)
        {
            Item item;
            if (m_game.TryGetItem(data.m_itemType.To<EItemType>(), data.m_itemId, out item) == true)
            {
                item.OnChangePropertiesFromSv(data.m_newValues, data.m_revisionId);
            }
        }

        /// <summary>
        /// Scene-level events need no item lookup; each is forwarded unchanged to the game's Scene.
        /// </summary>
        private void OnEventSceneObjectReplication(SceneObjectReplication data)
        {
            m_game.Scene.OnReplicationEvent(data);
        }

        private void OnEventSceneObjectEvent(SceneObjectEvent data)
        {
            m_game.Scene.OnSceneObjectEvent(data);
        }

        private void OnEventCreateInteractor(CreateInteractor data)
        {
            m_game.Scene.OnCreateInteractor(data);
        }

        private void OnEventDestroyInteractor(DestroyInteractor data)
        {
            m_game.Scene.OnDestroyInteractor(data);
        }

        /// <summary>
        /// The end-of-game data is handed to the game object as it arrives.
        /// </summary>
        private void OnEventGameEnd(GameEnd data)
        {
            m_game.OnGameEnd(data);
        }
    }
}
