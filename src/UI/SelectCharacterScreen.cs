/*
 * Drives the main menu screen where the player picks a vehicle and starts a match, alone or with a
 * group. Pages and dialogs are shown by toggling their GameObjects, and the chosen vehicle id
 * lives in m_iSelectedVehicleId, which also drives the 3D preview. The Start coroutine subscribes
 * to group state changes, sends an unready if a group exists, loads the stored vehicle, frees
 * assets and fills the XP bar; OnDestroy removes the subscription. Solo play saves the vehicle and
 * loads the Lobby scene at once, while group play sends ready or start requests and waits for
 * OnChangeGroupState. Update polls gold, gift and options dialog state every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using GoogleAnalytics;
using Fabric.Answers;
using System;
using StaticData;
using MMO.Client.Unity.Reseption;
using UI.Social;
using UnityEngine.UI;
using Cl2Rc_StartRevardedAds = MMO.Client.Unity.Operations.Cl2Rc_StartRevardedAds;

namespace UI
{
    public class SelectCharacterScreen : MonoBehaviour
    {
        public Text m_playerName;
        public Text m_levelName;
        public Text m_xpValue;
        public Image m_xpFill;
        public VehicleList m_vehicleList;
        public BuyVehicleDlg m_buyTankDlg;
        public RewardDlg m_rewardDlg;
        public Button m_giftBtn;
        public Button m_tryBuyBtn;
        public Transform m_optionsDlgPref;
        public Transform m_changeNameDlg;
        public ShowAdsBtn m_showAds;
        public BuyCoinsDlg m_buyGoldsDlgPref;
        public SocialDlg m_social;
        public Transform m_header;
        public Transform m_mainPage;
        public Transform m_garagePage;
        public Transform m_arsenalPage;
        public Transform m_tankPivot;
        public Transform m_sharedBtn;

        /// <summary>
        /// True while an options dialog instance is open; Update watches m_optionsDlg and restores
        /// the vehicle list once that instance has been destroyed.
        /// </summary>
        bool m_bShowOptions;
        Transform m_optionsDlg;

        /// <summary>
        /// Id of the vehicle to play; it starts at 2, but Start overwrites it with the account's
        /// stored selection before the first preview is built.
        /// </summary>
        int m_iSelectedVehicleId = 2;
        /// <summary>
        /// Written from outside, for example by StarterPackBanner after a purchase; setting it does
        /// not rebuild the preview, so callers also call ChangePreviewTank.
        /// </summary>
        public int SelectedVehicle
        {
            get
            {
                return m_iSelectedVehicleId;
            }
            set
            {
                m_iSelectedVehicleId = value;
            }
        }

        Utils.InAppBilling m_inapp;
        EGarageScreenState m_eState;
        LevelObjects.TankView m_currSelectedTankView;

        /// <summary>
        /// Destroys the current preview before asking the factory for a new one under m_tankPivot,
        /// so at most one preview exists; local scale is forced to one whatever the factory set.
        /// </summary>
        public void ChangePreviewTank(int iId)
        {
            if (m_currSelectedTankView != null)
                UnityEngine.Object.Destroy(m_currSelectedTankView.gameObject);

            m_currSelectedTankView = LevelObjects.Factory.Instance.InstanceTankView(iId, m_tankPivot);
            m_currSelectedTankView.transform.localScale = Vector3.one;
        }

        public void OnPressBack()
        {
            m_mainPage.gameObject.SetActive(true);
            m_garagePage.gameObject.SetActive(false);
            m_arsenalPage.gameObject.SetActive(false);
            m_eState = EGarageScreenState.eMAIN;
            // Rebuilds the preview from the stored selection each time the main page comes back.
            ChangePreviewTank(m_iSelectedVehicleId);
        }

        public void OnOpenGarage()
        {
            m_mainPage.gameObject.SetActive(false);
            m_garagePage.gameObject.SetActive(true);
            m_arsenalPage.gameObject.SetActive(false);
            m_eState = EGarageScreenState.eGARAGE;
        }

        public void OnOpenArsenal()
        {
            // The arsenal is gated on the shared_social pref: while it is 0 a press runs the share
            // flow instead, which sets it to 1, so the next press opens the page.
            if (PlayerPrefs.GetInt("shared_social", 0) == 0)
            {
                OnPressShareFb();
                return;
            }
            m_mainPage.gameObject.SetActive(false);
            m_garagePage.gameObject.SetActive(false);
            m_arsenalPage.gameObject.SetActive(true);
            m_eState = EGarageScreenState.eARSENAL;
        }

        public void OnPressShareFb()
        {
            // The flag is saved before sharing starts, so the arsenal unlocks whatever the share
            // call does.
            PlayerPrefs.SetInt("shared_social", 1);
            PlayerPrefs.Save();

            UM_ShareUtility.FacebookShare("https://store.example/app");

            Application.OpenURL("https://social.example/studio");



            // Hides the share button after five seconds instead of waiting for any result from the
            // share call.
            StartCoroutine(WaitUplock());

            Answers.LogShare("fb");
        }

        IEnumerator WaitUplock()
        {
            yield return new WaitForSeconds(5.0f);
            m_sharedBtn.gameObject.SetActive(false);
        }

        public void OnOpenChangeNameDlg()
        {
            m_changeNameDlg.gameObject.SetActive(true);
            m_vehicleList.gameObject.SetActive(false);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(false);
        }

        public void OnCloseChangeNameDlg()
        {
            m_changeNameDlg.gameObject.SetActive(false);
            m_vehicleList.gameObject.SetActive(true);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(false);
        }

        public void OnCloseBuyTankDlg()
        {
            m_vehicleList.gameObject.SetActive(true);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(false);
        }

        public void OnShowOptionsDlg()
        {
            // A fresh instance is created on every call; Update notices when it is destroyed, so
            // closing the dialog only needs to destroy it.
            m_optionsDlg = UnityEngine.Object.Instantiate(m_optionsDlgPref);
            m_optionsDlg.SetParent(transform, false);

            m_vehicleList.gameObject.SetActive(false);
            m_bShowOptions = true;
        }

        public void OnOpenRewardDlg()
        {
            m_vehicleList.gameObject.SetActive(false);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(true);
        }

        public void OnCloseRewardDlg()
        {
            m_vehicleList.gameObject.SetActive(true);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(false);
        }

        public void OnOpenBuyTankDlg()
        {
            m_vehicleList.gameObject.SetActive(false);
            m_buyTankDlg.gameObject.SetActive(true);
            m_rewardDlg.gameObject.SetActive(false);
        }

        public void OnPressShowSocialBtn()
        {
            // Toggles on activeInHierarchy, so if a parent is inactive the panel is switched on
            // rather than off.
            m_social.gameObject.SetActive(!m_social.gameObject.activeInHierarchy);
        }

        public void OnPressBackSocialBtn()
        {
            m_vehicleList.gameObject.SetActive(true);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(false);
            m_header.gameObject.SetActive(true);
            m_social.gameObject.SetActive(false);
        }

        /// <summary>
        /// Toggles this player's ready flag in the current group and does nothing without a group.
        /// The local member is found by account id and a request with the opposite of its ready
        /// state is sent; the vehicle is then saved to the selected pref.
        /// </summary>
        public void OnPressStartReady()
        {
            if (Reseption.RcClient.Instance.Rc.Group != null)
            {
                // Stored on Lobby before readying so it is already set when StartGame loads the
                // Lobby scene.
                Lobby.SelectedVehicle = SelectedVehicle;

                foreach (var member in Reseption.RcClient.Instance.Rc.Group.Members)
                {
                    if (member == null)
                        continue;

                    if (member.accountId == Reseption.RcClient.Instance.Rc.AccountId)
                    {
                        if (!member.ready)
                        {
                            MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(
                                Reseption.RcClient.Instance.Rc, EGroupAction.eReady, null
                                );
                        }
                        else
                        {
                            MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(
                                Reseption.RcClient.Instance.Rc, EGroupAction.eUnready, null
                                );
                        }
                    }
                }

                PlayerPrefs.SetInt("selected", SelectedVehicle);
                PlayerPrefs.Save();
            }
        }

        void OnDestroy()
        {
            Reseption.RcClient.Instance.Rc.OnChangeGroupState -= OnChangeGroupState;
        }

        /// <summary>
        /// Raised through the Rc event subscribed in Start; only the StartGame command is handled,
        /// logging the vehicle name to analytics and loading the Lobby scene on every client that
        /// receives it, leader or not.
        /// </summary>
        public void OnChangeGroupState(Rc2Cl_ChangeGroupState data)
        {
            if ((EGroupStateCommand)data.m_state == EGroupStateCommand.StartGame)
            {
                GoogleAnalytics.Client.SendEventHit("StartLobby",
                    StaticDb.Instance.vehicle[SelectedVehicle].name.Value,
                    StaticDb.Instance.vehicle[SelectedVehicle].name.Value,
                    -1, false);
                Application.LoadLevel("Lobby");
            }
        }

        /// <summary>
        /// Solo start loads the Lobby directly after saving the vehicle. In a group only the leader
        /// acts, by asking the server to start; the scene change then comes through
        /// OnChangeGroupState.
        /// </summary>
        public void OnPressStartBtn()
        {
            Lobby.SelectedVehicle = SelectedVehicle;

            if (Reseption.RcClient.Instance.Rc.Group == null)
            {
                PlayerPrefs.SetInt("selected", SelectedVehicle);
                PlayerPrefs.Save();

                GoogleAnalytics.Client.SendEventHit("StartLobby", 
                    StaticDb.Instance.vehicle[SelectedVehicle].name.Value,
                    StaticDb.Instance.vehicle[SelectedVehicle].name.Value,
                    -1, false);

                Application.LoadLevel("Lobby");
            }
            else
            {
                bool bLeader = false;
                MMO.Client.Unity.Reseption.Group.MemberInfo[] members = Reseption.RcClient.Instance.Rc.Group.Members;
                // The leader is taken to be the member in slot 0; any other member returns without
                // effect.
                if (members[0].accountId == Reseption.RcClient.Instance.Rc.AccountId)
                {
                    bLeader = true;
                }
                if (!bLeader) return;
                int iMemberCount = 0;
                bool bSomeReady = false;
                // Counts non-null members and notes whether at least one is ready; start is
                // requested when any member is ready, not only when all are.
                foreach (var member in members)
                {
                    if (member == null)
                        continue;

                    if (member.ready)
                        bSomeReady = true;

                    ++iMemberCount;
                }

                if (bSomeReady)
                {
                    GoogleAnalytics.Client.SendEventHit("StartLobbyGroup", 
                        "Count",
                        "Count",
                        iMemberCount, false);
                    MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(Reseption.RcClient.Instance.Rc, EGroupAction.eStart, null);
                }
                return;
            }
        }

        public void OnPressShowAchievements()
        {
            if (!SA_Singleton<UM_GameServiceManager>.Instance.IsConnected)
            {
                SA_Singleton<UM_GameServiceManager>.Instance.Connect();
            }

            SA_Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();

        }


        public void OnChangePlayerName()
        {
            m_playerName.text = Core.Game.Instance.LocalizeString(Rc.Instance.UserName);
        }

        public void OnPressShowBuyGoldsDlg()
        {
            BuyCoinsDlg dlg = Instantiate(m_buyGoldsDlgPref);
            dlg.transform.SetParent(transform, false);
        }

        /// <summary>
        /// Same dialog as OnPressShowBuyGoldsDlg, but OnPressBuyGold is called on it at once.
        /// </summary>
        public void OnPressShowBuyCoinsDlg()
        {
            BuyCoinsDlg dlg = Instantiate(m_buyGoldsDlgPref);
            dlg.transform.SetParent(transform, false);
            dlg.OnPressBuyGold();
        }

        IEnumerator Start()
        {
            if (PlayerPrefs.GetInt("shared_social", 0) == 1)
            {
                m_sharedBtn.gameObject.SetActive(false);
            }

            // Pairs with the removal in OnDestroy, so the event source keeps no handler pointing
            // at a destroyed screen.
            Reseption.RcClient.Instance.Rc.OnChangeGroupState += OnChangeGroupState;

            // Entering this screen while in a group resets the player to not ready, so readiness
            // must be chosen again through OnPressStartReady.
            if (Reseption.RcClient.Instance.Rc.Group != null)
            {
                MMO.Client.Unity.Operations.Cl2Rc_GroupAction.SendRequest(
                    Reseption.RcClient.Instance.Rc,
                    EGroupAction.eUnready,
                    null
                    );
            }

            System.GC.Collect();
            Application.targetFrameRate = 50;

            m_iSelectedVehicleId = Rc.Instance.SelectedVechicleId;
            ChangePreviewTank(m_iSelectedVehicleId);

            m_playerName.text = Core.Game.Instance.LocalizeString(Rc.Instance.UserName);

            // The ads button starts hidden and is only shown by WaitAds after the server grants a
            // token; the request is skipped when SalesInfo is set.
            m_showAds.gameObject.SetActive(false);
            if (Rc.Instance.SalesInfo == null)
            {
                Cl2Rc_StartRevardedAds.SendRequest(Reseption.RcClient.Instance.Rc, Rc_OnStartRevardedAds);
            }

            // Clears factory-held objects, then waits frame by frame for UnloadUnusedAssets to
            // finish before collecting, so the freed assets can be reclaimed.
            LevelObjects.Factory.Instance.Cleanup();
            var unloader = Resources.UnloadUnusedAssets();
            while (!unloader.isDone)
                yield return null;
            System.GC.Collect();

            UpdateXpView();

            Answers.LogLogin("guid", true);
            m_inapp = Utils.InAppBilling.Instance;
            m_inapp.Init();
            // Billing gets two seconds after Init before ComplitePurchase is called for each
            // product id in the fixed list.
            yield return new WaitForSeconds(2.0f);
            m_inapp.ComplitePurchase("android.test.purchased");
            m_inapp.ComplitePurchase("cube.smallbox");
            m_inapp.ComplitePurchase("cube.mediumbox");
            m_inapp.ComplitePurchase("cube.bigbox");
            m_inapp.ComplitePurchase("cube.ultrabox");

        }

        void UpdateXpView()
        {
            // Keeps the key of the last entry, in enumeration order, whose threshold the XP
            // reaches; if none is reached the level stays 1.
            long iCurrentLvl = 1L;
            foreach (var xp in StaticDb.Instance.levelup)
            {
                if (Rc.Instance.Xp >= xp.Value.xp.Value)
                {
                    iCurrentLvl = xp.Key;
                }
            }

            int iStartLimit = StaticDb.Instance.levelup[iCurrentLvl].xp.Value;
            // The end limit becomes the next level's threshold when that key exists; otherwise it
            // stays at the current threshold.
            long iNextKey = iCurrentLvl+1;
            int iEndLimit = StaticDb.Instance.levelup[iCurrentLvl].xp.Value;
            StaticData.levelup data = null;
            if (StaticDb.Instance.levelup.TryGetValue(iNextKey, out data))
            {
                iEndLimit = data.xp.Value;
            }

            int iCurrXp = Rc.Instance.Xp;
            // XP is capped at the end limit so neither text nor fill goes past the level's range;
            // end 250 with XP 300 shows 250 / 250.
            iCurrXp = (iCurrXp >= iEndLimit) ? iEndLimit : iCurrXp;
            m_xpValue.text = iCurrXp.ToString() + " / " + iEndLimit.ToString();
            // Example: start 100, end 250, xp 180 gives a fill of 80/150, about 0.53.
            // At the top level both limits are equal: the bar is full.
            m_xpFill.fillAmount = (iEndLimit > iStartLimit) ? ((float)(iCurrXp - iStartLimit) / (float)(iEndLimit - iStartLimit)) : 1.0f;

            m_levelName.text = StaticDb.Instance.levelup[iCurrentLvl].name.Value;
        }

        void Rc_OnStartRevardedAds(IOperationHandler handler, EOpRet ret)
        {
            // A destroyed screen compares equal to null; its gameObject can't be read.
            if (this == null) return;

            // Only a successful response of the expected handler type starts the wait; any other
            // result leaves the ads button hidden.
            Cl2Rc_StartRevardedAds.Handler resultHandler = handler as Cl2Rc_StartRevardedAds.Handler;
            if (resultHandler != null)
            {
                if (resultHandler.Response.m_bSuccess)
                {
                    StartCoroutine(WaitAds(resultHandler.Response.m_token));
                }
            }
        }

        /// <summary>
        /// Polls once a second until rewarded video ads are supported and ready, then hands the
        /// token to the ads button and shows it; the loop ends with the coroutine if the screen is
        /// destroyed first.
        /// </summary>
        IEnumerator WaitAds(string token)
        {
            yield return new WaitForSeconds(0.1f);

            while (true)
            {
                if (UnityEngine.Advertisements.Advertisement.isSupported && UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
                {
                    m_showAds.Token = token;
                    m_showAds.gameObject.SetActive(true);
                    break;
                }

                yield return new WaitForSeconds(1.0f);
            }
        }

        void Update()
        {
            // Unity's null comparison reports the destroyed dialog as null, so the vehicle list
            // returns on the first frame after it closes.
            if (m_bShowOptions)
            {
                if (m_optionsDlg == null)
                {
                    m_vehicleList.gameObject.SetActive(true);
                    m_bShowOptions = false;
                }
            }

            // Recomputed every frame: the try-buy button needs at least 100 gold, the gift button
            // any positive gift count.
            if (Reseption.RcClient.Instance.Rc.Golds >= 100)
            {
                m_tryBuyBtn.gameObject.SetActive(true);
            }
            else
            {
                m_tryBuyBtn.gameObject.SetActive(false);
            }

            if (Core.Game.Instance.Gift > 0)
            {
                m_giftBtn.gameObject.SetActive(true);

            }
            else 
            {
                m_giftBtn.gameObject.SetActive(false);        
            }

        }
    }
}
