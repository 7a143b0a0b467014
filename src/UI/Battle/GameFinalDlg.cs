/*
 * Builds the end-of-battle scoreboard. Init adds one TeamListElement per player, ordered by kills
 * with the local avatar highlighted, and wires the exit button. Exiting may show an interstitial
 * ad for non-VIP accounts, then ends the game and loads the character selection scene.
 */
using Core;
using MMO.Client.Unity.World.Rules;
using System.Collections.Generic;
using System.Linq;
using UM_ExampleScene;
using UM_Example;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI.Battle
{
    public class GameFinalDlg : MonoBehaviour
    {
        public Transform m_blueTeamList;
        public TeamListElement m_teamListElementPref;
        public Button m_exit;

        List<PlayerInfo> m_arInfo;

        public void Init(int iWinnerTeam, List<PlayerInfo> info)
        {
            m_arInfo = info;
            string playerId = Game.Instance.NetGame.Avatar.Id;
            // Keying on 1000000 minus kills sorts by kills descending: 12 and 5 kills give 999988
            // and 999995, so 12 comes first; OrderBy is stable, so ties keep list order.
            foreach (PlayerInfo avatar in info.OrderBy(k => 1000000 - k.Kills))
            {
                TeamListElement elem = GameObject.Instantiate(m_teamListElementPref);
                elem.transform.SetParent(m_blueTeamList, false);

                elem.Init(avatar, playerId == avatar.AvatarId);
            }

            m_exit.onClick.AddListener(OnExit);
        }

        void Start()
        {
        }

        void OnDestroy()
        {
            m_exit.onClick.RemoveAllListeners();
        }
        
        /// <summary>
        /// Static, so the count survives the scene load in OnExit.
        /// </summary>
        static private int s_BattlesStartCount = 0;
        
        void OnExit()
        {
            BattleUi.DumpEveryplay(m_arInfo);
           
            s_BattlesStartCount++;
            if (!Utils.InAppBilling.IsVipUser() || Reseption.RcClient.Instance.Rc.AccountId == 1)
            {
                // Unity Ads are used only when ready and no Google interstitial is loaded;
                // otherwise UM_AdManager shows the interstitial.
                if (UnityEngine.Advertisements.Advertisement.IsReady() && !GoogleMobileAd.IsInterstitialReady)
                {
                    UnityEngine.Advertisements.Advertisement.Show();
                }
                else
                {
                    UM_AdManager.ShowInterstitialAd();
                }
            }
            Game.Instance.EndGame();
            UnityEngine.Application.LoadLevel("SelectCharacter");
        }

        void Update()
        {
        }
    }
}
