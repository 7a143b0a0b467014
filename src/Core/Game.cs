/*
 * A single Game asset owns the network session and turns its events into Unity scene objects and
 * C# events. Init builds a NetGame and a UDP Peer from GameSettings, OnUpdate pumps that session
 * each time it is called, and EndGame disconnects and drops them, so Init must run before anything
 * that reads NetGame or State, and again after EndGame. The IGameListener methods receive session
 * events: item callbacks take objects from LevelObjects.Factory, attach an ItemView and later
 * release them, while most others only log or forward to the public Action fields. GameSettings
 * holds connection defaults and applies stored quality and sound preferences.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MMO.Client.Unity;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.Reseption;
using ExitGames.Client.Photon;
using Utils;
using System.Xml.Serialization;
using UnityEngine;
using MMO.Client.Unity.World.Objects;
using UnionAssets.FLE;

namespace Core
{
    public class Game : ScriptableObject, IGameListener
    {
        public int Gift { get; set; }

        public NetGame NetGame
        {
            get { return m_netProxy; }
        }

        /// <summary>
        /// Falls back to Vector3.zero when no rules are set or the rules have no local player yet,
        /// so callers can read a position before spawn.
        /// </summary>
        public Vector3 LocalPlayerPos 
        {
            get 
            {
                if (Rules == null) return Vector3.zero;
                if (Rules.LocalPlayer == null) return Vector3.zero;
                return Rules.LocalPlayer.transform.position;
            }
        }

        public Rules.GameRules  Rules { get; set; }

        public GameSettings Settings
        {
            get { return m_settings; }
        }

        public MMO.Client.Unity.GameStates.GameState State
        {
            get { return m_netProxy.State; }
        }

        public bool IsDebugLogEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// True before the pool is first read through DestructibleEnvPool, and again after EndGame
        /// destroys it.
        /// </summary>
        public bool DestructibleEnvPoolObjReleased
        {
            get
            {
                return m_poolInstance == null;
            }
        }

        /// <summary>
        /// Created on first read by instantiating the m_destructablePoolPerf prefab; later reads
        /// return the same instance until EndGame clears it.
        /// </summary>
        public LevelObjects.DestructibleEnvPoolObj DestructibleEnvPool
        {
            get
            {
                if (m_poolInstance == null)
                {
                    m_poolInstance = Instantiate(m_destructablePoolPerf);
                }

                return m_poolInstance;
            }
        }

        /// <summary>
        /// Lazily loads the Game asset from a Resources folder and caches it in s_game; when no
        /// such asset exists, a bare instance is created instead, and its serialized fields such as
        /// m_destructablePoolPerf are then unset.
        /// </summary>
        public static Game Instance
        {
            get
            {
                if (s_game == null)
                {
                    s_game = Resources.Load("Game") as Game;
                    if (s_game==null)
                    {
                        s_game = ScriptableObject.CreateInstance<Game>();
                    }
                }
                return s_game;
            }
        }

        /// <summary>
        /// Order matters: NetGame needs the settings, the Peer wraps the NetGame over UDP, and the
        /// pool factory is set before NetGame.Init runs with that peer; the return value is that
        /// Init's result.
        /// </summary>
        public bool Init(GameSettings settings)
        {
            m_settings = settings;
            m_netProxy = new NetGame(this, m_settings);
            m_peer = new Peer(m_netProxy, ConnectionProtocol.Udp, false);
            m_netProxy.PoolObjectsFactory = LevelObjects.Factory.Instance;
            return m_netProxy.Init(m_peer);
        }

        /// <summary>
        /// Disconnects before dropping the references, so OnUpdate, OnApplicationQuit and
        /// OnLoadingWorldComplite do nothing until Init runs again; the pool object is destroyed
        /// only if one was made.
        /// </summary>
        public void EndGame()
        {
            m_netProxy.SetDisconnected(StatusCode.Disconnect);
            m_netProxy = null;
            m_peer = null;
            m_settings = null;

            if (m_poolInstance != null)
            {
                EntryPoint.AppEntry.DestroyGameObject(m_poolInstance.gameObject);
            }
            m_poolInstance = null;
        }

        /// <summary>
        /// Protected, so instances come from Instance through Resources.Load or CreateInstance
        /// rather than from new.
        /// </summary>
        protected Game()
        {
           
        }

        private static Game s_game = null;

        private GameSettings m_settings;
        /// <summary>
        /// Runtime-only: these are not saved with the asset and stay null until Init.
        /// </summary>
        [NonSerialized]
        private NetGame m_netProxy;
        [NonSerialized]
        private Peer m_peer;

        /// <summary>
        /// Raised from the listener callbacks below; each one is checked for null before it is
        /// invoked, so any of them may be left unset.
        /// </summary>
        public Action<string, string> GameRules_OnKill;
        public Action<bool> OnConnectingResult;
        public Action<int, List<MMO.Client.Unity.World.Rules.PlayerInfo>> OnGameEndResult;
        public Action OnLocalPlayerDeath;
        public Action<int> OnChangeControlsMode;
        public Action<MMO.Client.Unity.Item> OnConnectPlayer;
        public Action<int, Hashtable> OnGameRulesEvent;

        public LevelObjects.DestructibleEnvPoolObj m_destructablePoolPerf;
        private LevelObjects.DestructibleEnvPoolObj m_poolInstance;

        /// <summary>
        /// Kills by the local player since its last death; ShowKillInfo raises and resets it.
        /// </summary>
        private int m_iLocalPlayerKillCount;

        /// <summary>
        /// True while OnItemAdded retries an item whose object came without a view.
        /// </summary>
        private bool m_bItemViewRetry;

        /// <summary>
        /// Called by AppEntry on a repeating timer; it does nothing while there is no session.
        /// </summary>
        public void OnUpdate()
        {
            if (m_netProxy != null)
            {
                m_netProxy.OnUpdate();
            }
        }

        // Завершение игрового процесса
        public void OnApplicationQuit()
        {
            if (m_netProxy != null)
            {
                m_netProxy.SetDisconnected(StatusCode.Disconnect);
            }
        }

        //============================================================================
        //      IGameListener Members     
        //============================================================================

        // Загрузка игрового мира завершена, можно подключить Item игрока к миру
        public void OnLoadingWorldComplite()
        {
            // EnterToWorld is sent only while a session exists; a world that finishes loading
            // after EndGame triggers nothing.
            if (m_netProxy != null)
            {
                m_netProxy.EnterToWorld();
            }
        }


        // Локальный игрок погиб
        public void OnDeathLocalPlayer()
        {
            if (OnLocalPlayerDeath!=null)
            {
                OnLocalPlayerDeath();
            }
        }

        // Локальный игрок появился.
        public void OnSpawnLocalPlayer(NetGame game, MMO.Client.Unity.Item item, string strPrefabName, Vector3 pos)
        {
        }

        // Был добавлен новый Item
        public void OnItemAdded(NetGame game, MMO.Client.Unity.Item item)
        {
            // Owned items use the local player module and all other items use the foreign player
            // object; bullets ignore objName except in the error log below.
            string objName = "ForeignPlayer";
            if (item.IsMine)
            {
                objName = "Player_Module";
            }

            bool userDataCreated = false;
            UnityEngine.Transform uobj = null;
            // Bullets are built from their database record id; every other type goes through
            // InstanceObject and sets userDataCreated, which later allows OnConnectPlayer.
            if (item.Type == MMO.Common.EItemType.Bullet)
            {
                Bullet bullet = item as Bullet;
                uobj = LevelObjects.Factory.Instance.InstanceBullet(bullet.DbRecord.id.Value, item.Position);
            }
            else
            {
                userDataCreated = true;
                uobj = LevelObjects.Factory.Instance.InstanceObject(objName, item.Position);
            }

            // The scene object is stored on the item so OnItemRemoved can find and release it.
            var newData = new ItemUserData();
            newData.m_unityObject = uobj;
            item.UserData = newData;

            var view = uobj.gameObject.GetComponent<LevelObjects.ItemView>();
            // With no ItemView the object cannot follow the item, so the error is logged with the
            // pool state and OnItemAdded runs once more for a fresh object, which replaces
            // item.UserData; the flag keeps that nested call from retrying again.
            if (view == null)
            {
                UnityEngine.Debug.LogError("OMG: " + objName);
                LevelObjects.Factory.Instance.DumpPoolInfo();
                // One retry with a fresh object; when that has no view either, the item stays
                // without one.
                if (!m_bItemViewRetry)
                {
                    m_bItemViewRetry = true;
                    this.OnItemAdded(game, item);
                    m_bItemViewRetry = false;
                }
                return;
            }
            view.AttachTo(item);
            // Only the owned avatar gets the handler, which turns a change to the Death state into
            // OnLocalPlayerDeath.
            if (item.IsMine && item.Type == MMO.Common.EItemType.Avatar)
            {
                item.StateChanged += (i, eNew, eOld) => { if (eNew == MMO.Common.EItemStates.Death) OnDeathLocalPlayer(); };
            }

            // Bullets never raise OnConnectPlayer, and neither does an item whose object had no
            // view, because that path has already returned.
            if (userDataCreated && OnConnectPlayer != null)
            {
                OnConnectPlayer(item);
            }
        }

        // Был удалён Item
        public void OnItemRemoved(NetGame game, MMO.Client.Unity.Item item)
        {
            // Four cases: a pooled object with a view is detached and returned to the pool after
            // the view's DestroyDelay; a pooled object without one is returned at once; an
            // unpooled object is destroyed, after DestroyDelay if it has a view. Items without
            // user data are only cleared.
            var uData = item.UserData as ItemUserData;
            if (uData!=null && uData.m_unityObject != null)
            {
                Utils.ObjectInPool poolObj = uData.m_unityObject.GetComponent<Utils.ObjectInPool>();
                LevelObjects.ItemView viewComp = uData.m_unityObject.GetComponent<LevelObjects.ItemView>();

                if (poolObj != null)
                {
                    if (viewComp != null)
                    {
                        viewComp.AttachTo(null);
                        poolObj.SetNoUse(viewComp.DestroyDelay);
                    }
                    else
                    {
                        poolObj.SetNoUse(0.0f);
                    }
                }
                else
                {
                    if (viewComp == null)
                    {
                        EntryPoint.AppEntry.DestroyGameObject(uData.m_unityObject.gameObject);
                    }
                    else
                    {
                        viewComp.AttachTo(null);
                        EntryPoint.AppEntry.DestroyGameObject(uData.m_unityObject.gameObject, viewComp.DestroyDelay);
                    }
                }
            }

            // Cleared in every case, so a removed item no longer points at a scene object.
            item.UserData = null;
        }

        public void ShowKillInfo(NetGame game, string killer, string target)
        {
			 
            if(GameRules_OnKill != null)
            GameRules_OnKill(killer, target);

            // Example: ten kills with no death in between reach the threshold; the count is not
            // reset on unlock, so each further kill calls UnlockAchievement again while the
            // service is connected.
            if (killer == Rc.Instance.UserName)
            {
                m_iLocalPlayerKillCount += 1;

                if (m_iLocalPlayerKillCount >= 10 &&
                    UM_GameServiceManager.Instance.IsConnected)
                {
                    UM_GameServiceManager.Instance.UnlockAchievement("god_of_war");
                }
            }

            // The local player's death starts the count over; a self-kill first counts and then
            // resets.
            if (target == Rc.Instance.UserName)
            {
                m_iLocalPlayerKillCount = 0;
            }
        }

        public void OnSceneObjectAdded(SceneObjectWrapper so)
        {
        }

        public void LogDebug(NetGame game, string message)
        {
            UnityEngine.Debug.Log("NET_DEBUG:" + message);
        }

        public void LogError(NetGame game, string message)
        {
            UnityEngine.Debug.LogError("NET_ERROR:" + message);
        }

        public void OnConnect(NetGame game)
        {
            UnityEngine.Debug.Log("Connecting: SUCCESS");
            if (OnConnectingResult!=null)
            {
                OnConnectingResult(true);
            }
        }

        public void OnDisconnect(NetGame game, StatusCode returnCode)
        {
            UnityEngine.Debug.Log("Disconnect");
            if (OnConnectingResult != null)
            {
                OnConnectingResult(false);
            }
        }

        /// <summary>
        /// Only the first character is checked, because the loop breaks after it. Example: "?abc"
        /// gives the localized no-name text, while "Bob" and an empty string come back unchanged.
        /// </summary>
        public string LocalizeString(string strInput)
        {
            foreach(var ch in strInput)
            {
                if (ch == '?')
                    return UI.LocalizedText.GetText("INGAME.NONAME");

                break;
            }
            return strInput;
        }

        /// <summary>
        /// Keeps the key of the last levelup entry, in enumeration order, whose xp threshold is at
        /// or below xp, starting from key 1. Example with entries 1:0, 2:100, 3:300 in that order
        /// and xp 150: keys 1 and 2 match, so level 2's name is returned.
        /// </summary>
        public string Xp2LevelName(int xp)
        {
            long result = 1;
            foreach(var item in StaticDb.Instance.levelup)
            {
                if (xp >= item.Value.xp.Value)
                {
                    result = item.Key;
                }
            }
            return StaticDb.Instance.levelup[result].name.Value;
        }

        public void OnGameEnd(int iWinnerTeam, List<MMO.Client.Unity.World.Rules.PlayerInfo> arPlayersInfo)
        {
            if (OnGameEndResult!=null)
            {
                OnGameEndResult(iWinnerTeam, arPlayersInfo);
            }
        }

        public void OnGameRulerEvent(NetGame game, int iEvent, Hashtable param)
        {
            if (OnGameRulesEvent!=null)
            {
                OnGameRulesEvent(iEvent, param);
            }
        }
        
    }

    //-------------------------------------------------------------
    //
    //
    //      GameSettings
    //
    //
    //-------------------------------------------------------------

    public class GameSettings : NetSettings
    {
        /// <summary>
        /// Every new GameSettings starts with the same application, server and world names.
        /// </summary>
        public GameSettings()
        {
            ApplicationName = "MMO";
            ServerAddress = "203.0.113.10:5040";
            WorldName = "Start";
        }

        /// <summary>
        /// PlayerPrefs keys under which the options applied below are stored.
        /// </summary>
        public static readonly string PlayerPrefs_Region = "Op2.Region";
        public static readonly string PlayerPrefs_RenderQuality = "Op2.RenderQuality";
        public static readonly string PlayerPrefs_ControlId = "Op2.ControlId";
        public static readonly string PlayerPrefs_Sound = "Op2.Sound";

        public static void ApplyRenderQuality()
        {
            // Uses quality level 1 when no value has been stored.
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(PlayerPrefs_RenderQuality, 1));
        }

        public static void ApplySound()
        {
            // A stored 0, which is also the default, means sound on; any other value mutes and
            // pauses the listener.
            if(PlayerPrefs.GetInt(PlayerPrefs_Sound, 0) == 0)
            {
                AudioListener.volume = 1;
                AudioListener.pause = false;
            }
            else
            {
                AudioListener.volume = 0;
                AudioListener.pause = true;
            }
        }

    }


}
