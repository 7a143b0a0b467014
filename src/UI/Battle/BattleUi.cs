/*
 * Drives the in-battle HUD. It subscribes to Game.Instance events in Start and unsubscribes in
 * OnDestroy. On those events it shows the respawn timer when the local player dies, passes player
 * connections to the team list and renders the round timer from rules events. Two coroutines
 * sample ping and frame rate every half second; they update the on-screen label and keep the
 * running sums and extremes that DumpStats sends as analytics. When the game-end event arrives,
 * the stats are sent and a GameFinalDlg is spawned under this object.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using MMO.Client.Unity;
using MMO.Client.Unity.World.Rules;
using UI.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Battle
{
    public class BattleUi : MonoBehaviour
    {

        public GameFinalDlg m_finalDlgPref;
        public Button m_videorecordBtn;
        public Sprite m_recVideoSprite;
        public RespTimeDlg m_respTimeCounter;
        public BattleMenuDlg m_battleMenu;
        public TeamListDlg m_teamListDlg;
        /// <summary>
        /// Two toggle indicators: index 0 is shown while the team list is open and index 1 while it
        /// is closed, so OnShowCommandsInfoDlg needs at least two entries.
        /// </summary>
        public Transform[] m_teamListStates;

        public Text m_textPing;
        public Text m_textRoundTime;

        private int m_iGoldsForEveryplay = 0;
        /// <summary>
        /// Set from Time.time in Start; DumpStats measures battle length from it.
        /// </summary>
        private float m_fStartBattleTime = 0;
        /// <summary>
        /// Running sums and extremes written by UpdatePingTime and UpdateFrameTime and read by
        /// DumpStats at battle end.
        /// </summary>
        private int m_iAccumPing;
        private int m_iMaxPing;
        private int m_iAccumFps;
        private int m_iMinFps;

       
        public void OnPressBrifingExit()
        {
        }

        public void OnShowBattleMenu()
        {
            m_battleMenu.BattleUi = this;
            m_battleMenu.gameObject.SetActive(true);
        }

        public void OnShowCommandsInfoDlg()
        {
            // Toggles on the current hierarchy state: a hidden list is shown with indicator 0, and
            // a visible one is hidden with indicator 1.
            if (!m_teamListDlg.gameObject.activeInHierarchy)
            {
                m_teamListStates[0].gameObject.SetActive(true);
                m_teamListStates[1].gameObject.SetActive(false);
                m_teamListDlg.Show(true);
            }
            else
            {
                m_teamListStates[0].gameObject.SetActive(false);
                m_teamListStates[1].gameObject.SetActive(true);
                m_teamListDlg.Show(false);
            }
        }

        public void OnPressVideorecordBtn()
        {
        }

        IEnumerator AnimateRecBtn()
        {
            yield return null;
        }

        void Start()
        {
            m_fStartBattleTime = Time.time;
            GoogleAnalytics.Client.SendEventHit("Battle", "Start", "Start", -1, false);

            Application.targetFrameRate = 50;
            m_respTimeCounter.gameObject.SetActive(false);
            // Each subscription here is removed in OnDestroy; if Game.Instance outlives this HUD,
            // a missing removal would leave its events calling into a destroyed component.
            Game.Instance.OnGameEndResult += OnGameEndResult;
            Game.Instance.OnLocalPlayerDeath += OnLocalPlayerDeath;
            Game.Instance.OnConnectPlayer += OnConnectPlayer;
            Game.Instance.OnGameRulesEvent += OnGameRulesEvent;
            StartCoroutine(UpdatePingTime());
            StartCoroutine(UpdateFrameTime());
            Camera.main.depthTextureMode = DepthTextureMode.None;
        }
        void OnLocalPlayerDeath()
        {
            m_respTimeCounter.gameObject.SetActive(true);
            // The spawn delay from the active rules is truncated to whole seconds for the
            // countdown.
            m_respTimeCounter.ShowTimer((int)NetGame.Instance.Scene.RulesImpl.GetSpawnDelay());
        }

        void OnDestroy()
        {
            Game.Instance.OnConnectPlayer -= OnConnectPlayer;
            Game.Instance.OnLocalPlayerDeath -= OnLocalPlayerDeath;   
            Game.Instance.OnGameEndResult -= OnGameEndResult;
            Game.Instance.OnGameRulesEvent -= OnGameRulesEvent;
            DumpEveryplay(null);
        }

        void OnConnectPlayer(Item item)
        {
            m_teamListDlg.OnConnectPlayer(item);
        }

        IEnumerator UpdateFrameTime()
        {
            // The first sample comes from the frame the coroutine starts in, so the sum holds one
            // more sample than there are half-second ticks; 1/deltaTime is the instantaneous fps,
            // e.g. 0.02 s gives 50.
            m_iAccumFps = (int)(1f / Time.deltaTime);
            m_iMinFps = m_iAccumFps;

            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                int iFps = (int)(1f / Time.deltaTime);
                m_iAccumFps += iFps;
                if (iFps < m_iMinFps)
                    m_iMinFps = iFps;
            }
        }

        IEnumerator UpdatePingTime()
        {
            // Seeds both max and sum with the current ping, so the starting reading counts as a
            // sample.
            m_iMaxPing = Game.Instance.NetGame.PingTime;
            m_iAccumPing = Game.Instance.NetGame.PingTime;

            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                m_textPing.text = "Ping: " + Game.Instance.NetGame.PingTime + "ms | fps:" + (int)(1f / Time.deltaTime);
                m_iAccumPing += Game.Instance.NetGame.PingTime;
                if (Game.Instance.NetGame.PingTime > m_iMaxPing)
                    m_iMaxPing = Game.Instance.NetGame.PingTime;
            }
        }

        public void DumpStats()
        {
            float fBatleTime = Time.time - m_fStartBattleTime;
            // Ping is sampled every 0.5 s, so the sum divided by twice the seconds elapsed gives
            // the mean per sample. Example: 120 samples totalling 9600 over 60 s give 9600/(60*2) =
            // 80.
            float fAveragePing = m_iAccumPing / (fBatleTime * 2f);
            // Same 0.5 s sampling rule as ping: UpdateFrameTime, started with UpdatePingTime in
            // Start, sums the fps samples and keeps their minimum.
            float fAverageFps = m_iAccumFps / (fBatleTime * 2f);
            GoogleAnalytics.Client.SendEventHit("Battle", "Length", "Length", (int)fBatleTime, false);
            GoogleAnalytics.Client.SendEventHit("Battle", "AveragePing", "AveragePing", (int)fAveragePing, false);
            GoogleAnalytics.Client.SendEventHit("Battle", "MaxPing", "MaxPing", m_iMaxPing, false);
            GoogleAnalytics.Client.SendEventHit("Battle", "AverageFps", "AverageFps", (int)fAverageFps, false);
            GoogleAnalytics.Client.SendEventHit("Battle", "MinFps", "MinFps", m_iMinFps, false);
        }
        public static void DumpEveryplay(List<PlayerInfo> arInfo)
        {
        }
        #region HUD

        void OnGameRulesEvent(int iEvent, System.Collections.Hashtable param)
        {
            switch (iEvent)
            {
                case (int)MMO.Client.Unity.Rules.GameEvents.TimerUpdate:
                    {
                        // A missing key yields null, and a value that is not a boxed double fails
                        // the as-cast; either way HasValue is false and the label keeps its last
                        // text.
                        System.Nullable<double> value = param["timer"] as System.Nullable<double>;
                        if (value.HasValue)
                            UpdateTimer((float)value.Value);
                    }
                    break;
                default:
                    break;
            }

        }
        void UpdateTimer(float fTimer)
        {
            // Fractional seconds are truncated, e.g. 59.9 shows as 0:59.
            m_textRoundTime.text = Time2Str((int)fTimer);
        }

        public string Time2Str(int iTime)
        {
            int iSec = 0;
            int iMin = 0;
            int iHour = 0;

            // Splits seconds by division and remainder, e.g. 3725 gives 1 hour with 125 left, then
            // 2 minutes with 5 left.
            int iRest = iTime;
            if (iRest >= 3600)
            {
                iHour = iRest / 3600;
                iRest = iRest % 3600;
            }

            if (iRest >= 60)
            {
                iMin = iRest / 60;
                iRest = iRest % 60;
            }

            iSec = iRest;

            string szResult = string.Empty;
            // Hours appear only when non-zero, minutes are zero-padded only after an hour field,
            // and seconds are always two digits: 3725 gives "1:02:05", 65 gives "1:05", 5 gives
            // "0:05".
            if (iHour > 0)
                szResult = iHour + ":";
            if (iMin < 10 && iHour > 0)
                szResult = szResult + "0" + iMin + ":";
            else
                szResult = szResult + iMin + ":";
            if ((iSec < 10) && ((iMin > 0) || (iHour > 0)) )
                szResult = szResult + "0" + iSec;
            else if(iSec < 10)
                szResult = szResult + "0" + iSec;
            else
                szResult += iSec;

            return szResult;
        }

        #endregion


        void OnGameEndResult(int iWinnerTeam, List<PlayerInfo> arInfo)
        {

            GoogleAnalytics.Client.SendEventHit("Battle", "End", "End", -1, false);

            DumpStats();
            // Parented with worldPositionStays false, so the dialog keeps its prefab's local
            // layout under this HUD.
            GameFinalDlg finalDlg = GameObject.Instantiate(m_finalDlgPref);
            finalDlg.transform.SetParent(transform, false);
            finalDlg.Init(iWinnerTeam, arInfo);
        }
    }
}
