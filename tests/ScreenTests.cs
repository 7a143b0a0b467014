/*
 * Drives the character-selection screen and the start-up settings through the running game in
 * Host. Each ScreenTests test calls LogIn, which starts the host, waits for SelectCharacterScreen
 * and resets the shared account's items, selected vehicle and xp. Dispose then clears the gift,
 * the billing callback and pending purchases, and stops the host. Printed swaps Console.Out so a
 * test can check share, URL and achievement calls by their printed text. ComponentTests needs no
 * login: it resets the engine and builds single components on inactive GameObjects with Build, so
 * they stay inert until the test activates them.
 */
using System;
using System.IO;
using Xunit;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using Sql2Cs;
using Example;

namespace Tests
{
    /// <summary>
    /// U1-U4, U7: the "SelectCharacter" scene as the example builds it after the login, and the
    /// settings applied at the start. Each test logs in and takes the scene before its Start has
    /// run, so it can set the account first.
    /// </summary>
    public class ScreenTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so these resets
        /// keep one test's gift, purchase callback and queued purchases out of the next; the host
        /// is stopped last.
        /// </summary>
        public void Dispose()
        {
            Core.Game.Instance.Gift = 0;
            Utils.InAppBilling.Instance.OnOperationComplete = null;
            AndroidInAppPurchaseManager.Instance.Inventory.Purchases.Clear();
            Host.Stop();
        }

        /// <summary>
        /// RunUntil returns false if the screen never appears in its wait, and the assert fails the
        /// test at that point instead of later on a null screen.
        /// </summary>
        private static UI.SelectCharacterScreen LogIn()
        {
            Host.Start();
            Assert.True(Host.RunUntil(() => Host.Find<UI.SelectCharacterScreen>() != null));
            // The stand-in's account is shared by the tests: back to a new account's vehicle and xp.
            Rc.Instance.Items.RemoveAll(i => i.vehicle_id.Value != 2);
            Rc.Instance.SelectedVechicleId = 2;
            Rc.Instance.Xp = 0;
            // The reset happens before the screen's Start, so Start reads vehicle 2 and xp 0
            // rather than what an earlier test left.
            return Host.Find<UI.SelectCharacterScreen>();
        }

        /// <summary>
        /// Runs the action and returns what it and the following frames printed.
        /// </summary>
        internal static string Printed(Action action, Func<bool> until = null)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            // TextWriter.Synchronized wraps the capture in a thread-safe writer, so writes from
            // any thread during the frames land intact.
            Console.SetOut(TextWriter.Synchronized(printed));
            try
            {
                action();
                // With no condition the predicate is always false, so this only runs frames for
                // 0.2 s; with a condition it runs until it holds, bounded by 10.
                Host.RunUntil(until ?? (() => false), until == null ? 0.2f : 10);
            }
            finally
            {
                // The restore is in finally so that a throwing action or frame still sends later
                // output to the real console.
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        /// <summary>
        /// Only vehicle_id is set; the garage and starter-pack tests rely on such an item counting
        /// as an owned vehicle.
        /// </summary>
        private static void AddVehicle(int iVehicleId)
        {
            Rc.Instance.Items.Add(new StaticData.item { vehicle_id = new Variant<int>(iVehicleId) });
        }

        /// <summary>
        /// Holds StandIn.Server.Sync while reaching into the reception and the logged-in account's
        /// connection. The name sent is "?" plus the id, the same form the screen localises to the
        /// no-name text.
        /// </summary>
        private static void SendGroupEvent(int iAccountId, EGroupStateCommand eCommand)
        {
            lock (StandIn.Server.Sync)
            {
                Host.Server.Reception.Find(Rc.Instance.AccountId).Connection.SendEvent(new Rc2Cl_ChangeGroupState(iAccountId, eCommand, "?" + iAccountId));
            }
        }

        [Fact]
        public void StartShowsTheSelectedTankTheNameXpAndFinishesPendingPurchases()
        {
            // The purchase is queued before LogIn so it is already pending when the screen starts;
            // its product id showing up in PlayerPrefs is the sign it was finished.
            UM_InAppPurchaseManager.AddPurchaseForTest("cube.smallbox");
            UI.SelectCharacterScreen screen = LogIn();
            Assert.True(Host.RunUntil(() => PlayerPrefs.GetString("transaction.productId", "") == "cube.smallbox"));

            // One child only: the view of vehicle 2, which LogIn selected.
            Assert.Equal(1, screen.m_tankPivot.childCount);
            Assert.Equal("TankView_2(Clone)", screen.m_tankPivot.GetChild(0).name);
            // The stand-in's accounts are named "?<id>": shown as the localised no-name text.
            Assert.Equal("No name", screen.m_playerName.text);
            Assert.Equal("1", screen.m_levelName.text);
            // Xp 0 shows level "1" with 150 as its limit, so the fill is 0 / 150 = 0.
            Assert.Equal("0 / 150", screen.m_xpValue.text);
            Assert.Equal(0f, screen.m_xpFill.fillAmount);
            // The ads stand-in is never ready: the ad button stays hidden.
            Assert.False(screen.m_showAds.gameObject.activeSelf);
        }

        [Fact]
        public void XpAtTheTopLevelIsCappedAtTheLastLimit()
        {
            UI.SelectCharacterScreen screen = LogIn();
            Rc.Instance.Xp = 50000;
            // The level text stays empty until the screen fills it, so waiting for any text makes
            // sure the raised xp has been read.
            Assert.True(Host.RunUntil(() => screen.m_levelName.text != string.Empty));

            Assert.Equal("11", screen.m_levelName.text);
            // 50000 xp is past the top, so both sides show the last limit, 45000, not the real xp.
            Assert.Equal("45000 / 45000", screen.m_xpValue.text);
        }

        [Fact]
        public void ArsenalIsLockedUntilSharedAndPagesAndDialogsSwitch()
        {
            UI.SelectCharacterScreen screen = LogIn();
            // Lets the screen's Start run before any button is pressed.
            Host.Run(0.2f);

            screen.OnOpenGarage();
            Assert.True(screen.m_garagePage.gameObject.activeSelf);
            Assert.False(screen.m_mainPage.gameObject.activeSelf);

            // Locked: the first press shares instead of opening, and the share button hides 5 s later.
            string printed = Printed(() => screen.OnOpenArsenal(), () => !screen.m_sharedBtn.gameObject.activeSelf);
            Assert.False(screen.m_arsenalPage.gameObject.activeSelf);
            // The shared_social flag set to 1 is what unlocks the arsenal, so the second press
            // below opens it.
            Assert.Equal(1, PlayerPrefs.GetInt("shared_social", 0));
            Assert.Contains("UM_ShareUtility.FacebookShare", printed);
            Assert.Contains("OpenURL: https://", printed);
            Assert.False(screen.m_sharedBtn.gameObject.activeSelf);

            screen.OnOpenArsenal();
            Assert.True(screen.m_arsenalPage.gameObject.activeSelf);
            Assert.False(screen.m_garagePage.gameObject.activeSelf);

            screen.OnPressBack();
            // Going back takes effect after a frame. The tank pivot still has one child
            // afterwards, so returning does not add a second tank view.
            Host.Frame();
            Assert.True(screen.m_mainPage.gameObject.activeSelf);
            Assert.False(screen.m_arsenalPage.gameObject.activeSelf);
            Assert.Equal(1, screen.m_tankPivot.childCount);

            screen.OnOpenChangeNameDlg();
            Assert.True(screen.m_changeNameDlg.gameObject.activeSelf);
            Assert.False(screen.m_vehicleList.gameObject.activeSelf);
            screen.OnCloseChangeNameDlg();
            Assert.True(screen.m_vehicleList.gameObject.activeSelf);

            // The options dialog is a new instance; its destruction brings the vehicle list back.
            screen.OnShowOptionsDlg();
            Assert.False(screen.m_vehicleList.gameObject.activeSelf);
            // Unity defers Destroy to the end of the frame, which is why the vehicle list is only
            // awaited, not asserted at once.
            UnityEngine.Object.Destroy(screen.transform.Find("m_optionsDlgPref(Clone)").gameObject);
            Assert.True(Host.RunUntil(() => screen.m_vehicleList.gameObject.activeSelf));

            screen.OnPressShowBuyGoldsDlg();
            Assert.NotNull(screen.transform.Find("m_buyGoldsDlgPref(Clone)"));
            Assert.Contains("ShowAchievementsUI", Printed(() => screen.OnPressShowAchievements()));
        }

        [Fact]
        public void GiftAndTryBuyButtonsFollowGiftAndGolds()
        {
            UI.SelectCharacterScreen screen = LogIn();
            // 100 golds with no gift shows the try-buy button; below, 99 golds with gift 1 swaps
            // it for the gift button.
            Rc.Instance.Golds = 100;
            Host.Run(0.2f);
            Assert.True(screen.m_tryBuyBtn.gameObject.activeSelf);
            Assert.False(screen.m_giftBtn.gameObject.activeSelf);

            Rc.Instance.Golds = 99;
            Core.Game.Instance.Gift = 1;
            Host.Frame();
            Assert.False(screen.m_tryBuyBtn.gameObject.activeSelf);
            Assert.True(screen.m_giftBtn.gameObject.activeSelf);
        }

        [Fact]
        public void GroupStartIsTheLeadersOnly()
        {
            UI.SelectCharacterScreen screen = LogIn();
            // Adding 1000 gives an id different from the logged-in account, so the player joins as
            // a member, not as the leader.
            int iLeaderId = Rc.Instance.AccountId + 1000;
            SendGroupEvent(iLeaderId, EGroupStateCommand.Create);
            SendGroupEvent(Rc.Instance.AccountId, EGroupStateCommand.AddMember);
            SendGroupEvent(iLeaderId, EGroupStateCommand.ReadyGame);
            // Create, then AddMember for the player, then ReadyGame must all have reached the
            // client before the start button is tried.
            Assert.True(Host.RunUntil(() => Rc.Instance.Group != null && Rc.Instance.Group.Members[0].ready));

            screen.OnPressStartBtn();
            Host.Run(0.5f);
            // After half a second a member's start press has loaded nothing: the scene is still
            // SelectCharacter.
            Assert.Equal("SelectCharacter", Application.loadedLevelName);

            // The leader's start reaches every member as state 6.
            SendGroupEvent(iLeaderId, EGroupStateCommand.StartGame);
            Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Lobby"));
        }

        [Fact]
        public void GarageScrollSelectsShowsParamsAndBuyOrSelect()
        {
            UI.SelectCharacterScreen screen = LogIn();
            UI.Garage.GarageView garage = Host.Find<UI.Garage.GarageView>();
            Host.Run(0.2f);
            // The list items are picked by database vehicle id, not by position, so the test does
            // not depend on list order.
            UI.Garage.VehileListItem merkava = Array.Find(garage.m_arList, i => i.m_iDbVhicleId == 3);
            UI.Garage.VehileListItem tiger = Array.Find(garage.m_arList, i => i.m_iDbVhicleId == 8);
            // iLast turns a sibling index into a normalised scroll position in 0..1. For example,
            // index 3 of 7 children gives 3 / 6 = 0.5.
            int iLast = garage.m_content.childCount - 1;
            Assert.Equal(0f, garage.m_vehicleList.horizontalNormalizedPosition);

            garage.m_vehicleList.horizontalNormalizedPosition = (float)merkava.transform.GetSiblingIndex() / iLast;
            Host.Run(0.2f);
            Assert.Equal("TankView_3(Clone)", screen.m_tankPivot.GetChild(0).name);
            Assert.Equal("41 (+11)", garage.m_tankRoleParams.m_speed.text);
            Assert.Equal("58 (-17)", garage.m_tankRoleParams.m_attackSpeed.text);
            // Vehicle 3 is not owned, so Buy shows instead of Select, priced 980 with the
            // soft-currency icon.
            Assert.True(garage.m_buyButton.gameObject.activeSelf);
            Assert.False(garage.m_selectButton.gameObject.activeSelf);
            Assert.Equal("980", garage.m_buyPrice.text);
            Assert.True(garage.m_buyPriceSoftIcon.gameObject.activeSelf);
            Assert.False(garage.m_buyPriceHardIcon.gameObject.activeSelf);

            // Clicking selects by sibling index; vehicle 8 costs 650 and shows the hard-currency
            // icon instead.
            garage.OnClickVehicleList(tiger.transform.GetSiblingIndex());
            Host.Run(0.2f);
            Assert.Equal("650", garage.m_buyPrice.text);
            Assert.True(garage.m_buyPriceHardIcon.gameObject.activeSelf);
            Assert.False(garage.m_buyPriceSoftIcon.gameObject.activeSelf);

            // An owned vehicle can be selected; the one in use shows neither button.
            AddVehicle(8);
            // Vehicle 8 is owned only after AddVehicle, so selecting it is now allowed and
            // SelectedVehicle becomes 8.
            garage.OnPressSelectCurrVehicle();
            Host.Frame();
            Assert.Equal(8, screen.SelectedVehicle);
            // Once 8 is the vehicle in use, its speed shows with no parenthesised part.
            Assert.Equal("20", garage.m_tankRoleParams.m_speed.text);
            Assert.False(garage.m_buyButton.gameObject.activeSelf);
            Assert.False(garage.m_selectButton.gameObject.activeSelf);
        }

        [Fact]
        public void StarterPackShownToNewAccountsWithoutVehicle8()
        {
            LogIn();
            UI.StarterPackBanner banner = Host.Find<UI.StarterPackBanner>();
            // Toggling the object off and on re-runs its enable path, so the banner re-reads the
            // account age and items.
            Rc.Instance.AccountCreateSecondsTime = 0;
            banner.gameObject.SetActive(false);
            banner.gameObject.SetActive(true);
            Host.Run(0.2f);
            Assert.Equal(1f, banner.m_canvasGroup.alpha);
            Assert.Equal("Buy", banner.m_price.text);
            // Right after creation close to 24 h remain, so the countdown starts with 23 or 24
            // hours.
            Assert.Matches(@"^2[34]:\d\d:\d\d$", banner.m_time.text);
            // 3725 s is 1 h 2 min 5 s, giving "1:02:05"; 65 s has no hour part and gives "1:05".
            Assert.Equal("1:02:05", banner.Time2Str(3725));
            Assert.Equal("1:05", banner.Time2Str(65));

            // The store stand-in does not sell: the banner stays.
            banner.OnPressBuy();
            Host.Frame();
            Assert.Equal(1f, banner.m_canvasGroup.alpha);

            // The countdown hides it once 24 h are over.
            Rc.Instance.AccountCreateSecondsTime = 86401;
            // 86401 s is one second past 24 h (86400 s), so the running countdown hides the
            // banner.
            Assert.True(Host.RunUntil(() => banner.m_canvasGroup.alpha == 0f));

            Rc.Instance.AccountCreateSecondsTime = 0;
            banner.gameObject.SetActive(false);
            banner.gameObject.SetActive(true);
            // Re-enabling decides the alpha at once, with no frame needed: 1 when new, 0 past 24
            // h.
            Assert.Equal(1f, banner.m_canvasGroup.alpha);
            Rc.Instance.AccountCreateSecondsTime = 86401;
            banner.gameObject.SetActive(false);
            banner.gameObject.SetActive(true);
            Assert.Equal(0f, banner.m_canvasGroup.alpha);

            Rc.Instance.AccountCreateSecondsTime = 0;
            AddVehicle(8);
            banner.gameObject.SetActive(false);
            banner.gameObject.SetActive(true);
            // Owning vehicle 8 hides the banner even for a new account.
            Assert.Equal(0f, banner.m_canvasGroup.alpha);
        }

        [Fact]
        public void SupportMailEscapesSpacesAsPercent20()
        {
            LogIn();
            UI.Buttons.Support support = Host.Find<UI.Buttons.Support>();
            support.m_strSubject = "Crash report";
            support.m_strBody = "a+b";
            Host.Run(0.2f);

            // Only the OpenURL mailto line is kept from the captured output.
            string printed = Printed(() => support.GetComponent<Button>().onClick.Invoke());
            string strMail = Array.Find(printed.Split('\n'), l => l.StartsWith("OpenURL: mailto:"));
            // The subject is the device id, " / ", then the subject text. Spaces become %20, "/"
            // becomes %2F and the body's "+" becomes %2B.
            Assert.StartsWith("OpenURL: mailto:support@game-help.example?subject=" + SystemInfo.deviceUniqueIdentifier
                + "%20%2F%20Crash%20report&body=a%2Bb%20FROM%3A", strMail);
            // No literal plus remains, so a mail client cannot read one as a space.
            Assert.DoesNotContain("+", strMail);
        }

        [Fact]
        public void RenderQualityAndSoundFollowPlayerPrefs()
        {
            // Stored before the start: the start applies them.
            Host.Start();
            // Host.Start has not run a frame yet, so these prefs are stored before the start
            // applies them.
            PlayerPrefs.SetInt(Core.GameSettings.PlayerPrefs_RenderQuality, 2);
            PlayerPrefs.SetInt(Core.GameSettings.PlayerPrefs_Sound, 1);
            Host.Frame();
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            // Sound pref 1 mutes: volume 0 and the listener paused.
            Assert.Equal(0f, AudioListener.volume);
            Assert.True(AudioListener.pause);

            CameraQualityCheck check = ComponentTests.Build<CameraQualityCheck>();
            // The projector child is added while the object is still inactive, so the check finds
            // it when it is enabled.
            check.m_projector = new GameObject("m_projector").transform;
            check.m_projector.SetParent(check.transform, false);
            check.gameObject.SetActive(true);
            Host.Frame();
            // At quality level 2 the projector is hidden; after switching to 1, UpdateQuality
            // shows it.
            Assert.False(check.m_projector.gameObject.activeSelf);

            PlayerPrefs.SetInt(Core.GameSettings.PlayerPrefs_RenderQuality, 1);
            check.UpdateQuality();
            Assert.True(check.m_projector.gameObject.activeSelf);

            PlayerPrefs.SetInt(Core.GameSettings.PlayerPrefs_Sound, 0);
            // Sound pref 0 brings back full volume and unpauses.
            Core.GameSettings.ApplySound();
            Assert.Equal(1f, AudioListener.volume);
            Assert.False(AudioListener.pause);
        }
    }

    /// <summary>
    /// U5, U6, U8: components built from placeholders in the test (no login), and texts.
    /// </summary>
    public class ComponentTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so the engine is reset before each test.
        /// </summary>
        public ComponentTests()
        {
            EngineHost.Reset();
        }

        /// <summary>
        /// The object is made inactive before any component is added. The types in before exist
        /// when T is added, and none of them runs until the caller activates the object.
        /// </summary>
        internal static T Build<T>(params Type[] before) where T : Component
        {
            GameObject obj = new GameObject(typeof(T).Name);
            obj.SetActive(false);
            foreach (Type type in before)
            {
                obj.AddComponent(type);
            }
            T component = obj.AddComponent<T>();
            return component;
        }

        [Fact]
        public void SharedBtnSharesAScreenshot()
        {
            UI.SharedBtn shared = Build<UI.SharedBtn>(typeof(Button));
            shared.gameObject.SetActive(true);
            Host.Frame();

            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            // Console.Out is swapped for the click and one frame, then restored in finally.
            Console.SetOut(printed);
            try
            {
                shared.GetComponent<Button>().onClick.Invoke();
                Host.Frame();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("UM_ShareUtility.ShareMedia  #WarBoxes", printed.ToString());
        }

        [Fact]
        public void ThimbleClickRaisesItsEvent()
        {
            UI.Thimble thimble = Build<UI.Thimble>();
            // onClick is assigned before activation, and OnMouseDown is called directly, with no
            // input simulated.
            thimble.onClick = new UnityEvent();
            int iClicks = 0;
            thimble.onClick.AddListener(() => ++iClicks);
            thimble.gameObject.SetActive(true);

            thimble.OnMouseDown();
            Assert.Equal(1, iClicks);
        }

        [Fact]
        public void NamesAndLevelsAreLocalised()
        {
            Core.Game game = Core.Game.Instance;
            // Any "?"-prefixed name maps to the no-name text. An unknown key such as "Tanker" or
            // "NO.SUCH.KEY" comes back as it is, and the empty string stays empty.
            Assert.Equal("No name", game.LocalizeString("?17"));
            Assert.Equal("Tanker", game.LocalizeString("Tanker"));
            Assert.Equal(string.Empty, game.LocalizeString(string.Empty));
            Assert.Equal("NO.SUCH.KEY", UI.LocalizedText.GetText("NO.SUCH.KEY"));

            // 149 and 150 are on either side of the first limit; 50000 gives the top level, "11",
            // as on the screen.
            Assert.Equal("1", game.Xp2LevelName(149));
            Assert.Equal("2", game.Xp2LevelName(150));
            Assert.Equal("11", game.Xp2LevelName(50000));
        }
    }
}
