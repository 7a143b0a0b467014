/*
 * Holds the client's copy of one world item, which server messages update and listeners watch.
 * Teleport, Move, LookTo and OnChangeState write the position and state, and OnChangeState raises
 * StateChanged. Property messages fill the Property table and raise PropertyChanged once for each
 * key they carry. Visibility is kept as two lists of area ids: the server's subscriptions are
 * recorded first, and they become visible areas only when a full property set arrives. Destroy
 * empties both lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.World.Rules;

namespace MMO.Client.Unity
{
    /// <summary>
    /// Base of every item of the game world as the client sees it: position, look target, state
    /// and the properties the server keeps for it. An item is shown while one of its interest
    /// areas is visible.
    /// </summary>
    public abstract class Item
    {
        /// <summary>
        /// Area ids wait here until OnSetPropertiesFromSv copies them into the visible list;
        /// AddSubscribedInterestArea ignores an id that is already stored.
        /// </summary>
        private readonly List<int> m_arSubscribedAreas = new List<int>();
        /// <summary>
        /// Each id is stored once, and IsVisible is true while at least one remains, so removing
        /// one of two areas keeps the item visible.
        /// </summary>
        private readonly List<int> m_arVisibleAreas = new List<int>();

        public string Id { get; private set; }
        public EItemType Type { get; private set; }
        public NetGame Game { get; private set; }
        public abstract bool IsMine { get; }

        public Vector3 Position { get; private set; }
        public float Rotation { get; private set; }
        public Vector3 Velocity { get; private set; }
        public bool IsMoving { get; private set; }
        public Vector3 LookTarget { get; private set; }
        public EItemStates State { get; private set; }

        public object UserData { get; set; }
        public bool IsDestroyed { get; set; }

        /// <summary>
        /// Properties by name as the server sent them; PropertyRevision is the server's revision
        /// of this set.
        /// </summary>
        public Hashtable Property { get; private set; }
        /// <summary>
        /// Both property handlers overwrite this with the revision they receive, without comparing
        /// it to the current value.
        /// </summary>
        public int PropertyRevision { get; private set; }

        public event Action<Item, string, object> PropertyChanged;
        public event Action<Item, EItemStates, EItemStates> StateChanged;

        public Action<Item, int, int> AddInteractor;
        public Action<Item, int> RemoveInteractor;

        public virtual int Team
        {
            get
            {
                // A missing key makes the Hashtable indexer return null, and a value that is not a
                // boxed int fails the cast, so both cases give -1.
                int? team = Property[CTF.Property_ItemTeam] as int?;
                return team != null ? team.Value : -1;
            }
        }

        /// <summary>
        /// Per-mille of the weapon cooldown; 1000 until the server sends "attackspeed".
        /// </summary>
        public int AttackSpeed
        {
            get
            {
                int? speed = Property["attackspeed"] as int?;
                return speed != null ? speed.Value : 1000;
            }
        }

        public bool IsVisible
        {
            get { return m_arVisibleAreas.Count > 0; }
        }

        protected Item(string id, EItemType type, NetGame game)
        {
            Id = id;
            Type = type;
            Game = game;
            Property = new Hashtable();
            // -1 stays until the first property message is applied.
            PropertyRevision = -1;
        }

        #region interest areas
        public void AddSubscribedInterestArea(int iAreaId)
        {
            if (!m_arSubscribedAreas.Contains(iAreaId))
                m_arSubscribedAreas.Add(iAreaId);
        }

        public void AddVisibleInterestArea(int iAreaId)
        {
            if (!m_arVisibleAreas.Contains(iAreaId))
                m_arVisibleAreas.Add(iAreaId);
        }

        public bool RemoveSubscribedInterestArea(int iAreaId)
        {
            return m_arSubscribedAreas.Remove(iAreaId);
        }

        public bool RemoveVisibleInterestArea(int iAreaId)
        {
            return m_arVisibleAreas.Remove(iAreaId);
        }
        #endregion interest areas

        #region from the server
        public void Teleport(Vector3 vPos, float fRotation)
        {
            Position = vPos;
            Rotation = fRotation;
            // Velocity is zeroed, but IsMoving keeps its last value.
            Velocity = Vector3.zero;
        }

        /// <summary>
        /// The server moves items on the ground plane: its x, y are the world's x, z.
        /// </summary>
        public void Move(ItemMoved data)
        {
            // The height is kept. For example, server (3, 7) with Position.y = 2 gives (3, 2, 7).
            Position = new Vector3(data.m_fSvPosX, Position.y, data.m_fSvPosY);
            Velocity = new Vector3(data.m_fSvVelX, 0, data.m_fSvVelY);
            IsMoving = data.m_bMove;
        }

        public void LookTo(Vector3 vTarget)
        {
            LookTarget = vTarget;
        }

        public void OnChangeState(EItemStates eNewState, EItemStates eOldState)
        {
            State = eNewState;
            if (StateChanged != null)
                StateChanged(this, eNewState, eOldState);
        }

        /// <summary>
        /// The whole set arrived: the item is current, so its subscribed areas become visible.
        /// </summary>
        public void OnSetPropertiesFromSv(Hashtable properties, int iRevision)
        {
            // The new table drops keys that are missing from the new set, and no PropertyChanged
            // is raised for the dropped keys.
            Property = new Hashtable();
            OnChangePropertiesFromSv(properties, iRevision);
            // This step runs after the properties are applied, so PropertyChanged handlers still
            // see the old visibility.
            foreach (int iAreaId in m_arSubscribedAreas)
                AddVisibleInterestArea(iAreaId);
        }

        public void OnChangePropertiesFromSv(Hashtable values, int iRevision)
        {
            PropertyRevision = iRevision;
            foreach (DictionaryEntry entry in values)
            {
                // A key that is not a string is stored, but listeners receive a null name for it.
                Property[entry.Key] = entry.Value;
                if (PropertyChanged != null)
                    PropertyChanged(this, entry.Key as string, entry.Value);
            }
        }
        #endregion from the server

        #region requests
        public void GetInitialProperties()
        {
            GetProperties();
        }

        public void GetProperties()
        {
            Operations.GetProperties.SendRequest(Game, this);
        }

        public virtual bool RequestMove(Vector3 vTargetPos, Vector3 vControls, bool bMove)
        {
            // The base item refuses the request and returns false; subclasses that can move
            // override this.
            return false;
        }

        public virtual bool RequestLookToPoint(Vector3 vTargetPos)
        {
            return false;
        }
        #endregion requests

        public void Destroy()
        {
            // Only the area lists are cleared, so IsVisible becomes false. Properties and event
            // handlers stay as they are.
            m_arSubscribedAreas.Clear();
            m_arVisibleAreas.Clear();
        }
    }
}
