/*
 * Tests the client's reception flows end to end against the host's server: buying, store and ad
 * rewards, renaming, chat, friends, squads, upgrades, sales, and the pause and quit rules. Each
 * test calls Start to log in a new account and wait for the select screen. It then acts through
 * screens or operation requests and waits with Run until the client's Rc or the server's account
 * shows the result. Run also pumps the second player's Rc on each poll, so that player's requests
 * and events move while the host runs. Server accounts are read through Me and Them and changed
 * under the StandIn.Server.Sync lock. Dispose stops the host and clears the static login and
 * NetGame.Instance, so each test begins from a clean state.
 */
using System;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Xunit;
using UnityEngine;
using MMO.Client.Unity;
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using MMO.Common.Operations;
using Ops = MMO.Client.Unity.Operations;
using Example;

namespace Tests
{
    /// <summary>
    /// R2–R11, R13: the reception jobs through the client's operations, screens and events, against
    /// the server stand-in. Each test logs in a fresh account; a second player is a second Rc.
    /// </summary>
    public class ReceptionTests : IDisposable
    {
        /// <summary>
        /// Stays null unless Start(true) created a second player; Run and Dispose check for that,
        /// and Them relies on it being set.
        /// </summary>
        private Other m_other;

        /// <summary>
        /// Another player: its own Rc logged in under its own login.
        /// </summary>
        private class Other : IRcListener
        {
            public readonly Rc Rc;
            /// <summary>
            /// A fresh Guid for each player keeps logins unique across tests, so every run gets a
            /// new account.
            /// </summary>
            public readonly string Login = "other-" + Guid.NewGuid().ToString("N");

            public Other()
            {
                // Points at the reception address of the host's server, with this object receiving
                // the Rc's callbacks.
                Rc = new Rc(this, new NetSettings { ApplicationName = "MMOReseption", ServerAddress = Host.Server.Reception.Address });
                Rc.Init(new Peer(Rc, ConnectionProtocol.Udp, true));
            }

            public void OnConnect()
            {
                // Logs in as soon as the connection is up; Start waits for the token this login
                // produces.
                Ops.Login.SendRequest(Rc, Login, "", "", Login, "test", Ops.Login.ELoginFrom.PASSWORD, true);
            }

            /// <summary>
            /// The second player ignores login and disconnect callbacks; the tests read its Rc
            /// directly.
            /// </summary>
            public void OnLogining(int iAccountId, string strToken) { }
            public void OnDisconnect(StatusCode returnCode) { }
        }

        public void Dispose()
        {
            Host.Stop();
            if (m_other != null)
            {
                m_other.Rc.Update();
            }
            // Clears the login Start set, so the next test picks a new one.
            MMO.Client.Unity.GameStates.Connected.s_strClientLogin = null;
            // The battle's static stays set after EndGame; others wait for a new one.
            NetGame.Instance = null;
        }

        private static StandIn.Account Me
        {
            // The server's record of the game's account; changes to it go through OnServer.
            get { return Host.Server.Reception.Find(Rc.Instance.AccountId); }
        }

        private StandIn.Account Them
        {
            // Valid only after Start(true).
            get { return Host.Server.Reception.Find(m_other.Rc.AccountId); }
        }

        /// <summary>
        /// Starts the game under a fresh account, with a second player first when asked (the
        /// last Rc created is Rc.Instance, so the game's own comes after).
        /// </summary>
        private void Start(bool bOther = false)
        {
            // Set before Host.Start so the game logs in under this fresh login.
            MMO.Client.Unity.GameStates.Connected.s_strClientLogin = "rc-" + Guid.NewGuid().ToString("N");
            Host.Start();
            if (bOther)
            {
                m_other = new Other();
            }
            // Waits up to the default 10 s for the select screen and, when there is a second
            // player, for its token.
            Assert.True(Run(() => Host.Find<UI.SelectCharacterScreen>() != null && (m_other == null || m_other.Rc.Token != null)));
            // The tests' Rc.Instance calls, and Me, need the game's own reception connection here.
            Rc.Instance = Reseption.RcClient.Instance.Rc;
        }

        private bool Run(Func<bool> condition, float fSeconds = 10)
        {
            // Pumps the second player's Rc on each poll so its requests and events are processed
            // while waiting, and returns whether the condition came true within fSeconds; callers
            // that pass () => false only let time pass.
            return Host.RunUntil(() =>
            {
                if (m_other != null)
                {
                    m_other.Rc.Update();
                }
                return condition();
            }, fSeconds);
        }

        private static void OnServer(Action<StandIn.Account> change)
        {
            // The change runs under the server's lock, so it cannot interleave with the server's
            // own handling of the same account.
            lock (StandIn.Server.Sync)
            {
                change(Me);
            }
        }

        [Fact]
        public void BuyVehicleInGarageOrOpenTopUp()
        {
            Start();
            UI.Garage.GarageView garage = Host.Find<UI.Garage.GarageView>();
            Transform root = Host.Find<UI.SelectCharacterScreen>().transform;
            // A short wait lets the screen finish setting up before the garage is used.
            Run(() => false, 0.2f);

            // Abrams (4500 golds) and the Tiger (650 money) are too dear: the top-up dialog opens.
            foreach (int iVehicle in new[] { 4, 8 })
            {
                // The list index is looked up by database vehicle id.
                garage.OnClickVehicleList(Array.FindIndex(garage.m_arList, i => i.m_iDbVhicleId == iVehicle));
                Run(() => false, 0.2f);
                // The top-up dialog shows up as one new child under the select screen's root.
                int iChildren = root.childCount;
                garage.TryBuySelected();
                Assert.Equal(iChildren + 1, root.childCount);
            }

            // Vehicle 6 costs 350 golds, which the starting 1000 covers.
            garage.OnClickVehicleList(Array.FindIndex(garage.m_arList, i => i.m_iDbVhicleId == 6));
            Run(() => false, 0.2f);
            garage.TryBuySelected();
            // The starter vehicle plus the bought one make two items.
            Assert.True(Run(() => Rc.Instance.Items.Count == 2));
            Assert.Equal(6, Rc.Instance.Items[1].vehicle_id.Value);
            Assert.Equal(1000 - 350, Rc.Instance.Golds);
            Assert.Equal(2, Me.Items.Count);
            // The bought vehicle becomes the selected one.
            Assert.Equal(6, Host.Find<UI.SelectCharacterScreen>().SelectedVehicle);
        }

        [Fact]
        public void StoreOrdersAreUnpaidAndGoldsAreBoughtForMoney()
        {
            // The store purchase is registered before the game starts, so the select screen finds
            // it pending.
            UM_InAppPurchaseManager.AddPurchaseForTest("cube.smallbox");
            Start();
            // The starter pack is offered to a new account; its billing flow fails in the store.
            UI.StarterPackBanner banner = Host.Find<UI.StarterPackBanner>();
            // An alpha of 1 means the banner is shown.
            Assert.Equal(1f, banner.m_canvasGroup.alpha);
            banner.OnPressBuy();
            // The select screen completes the pending purchase after 2 s; the reception refuses it.
            Assert.True(Run(() => PlayerPrefs.GetString("transaction.orderId") == "TEST-ORDER.cube.smallbox"));
            // Waits past the 2 s completion so the reception's refusal has arrived.
            Run(() => false, 1.5f);
            Assert.Equal(0, Rc.Instance.Money);
            Assert.True(Utils.InAppBilling.IsVipUser());
            Assert.Equal(1f, banner.m_canvasGroup.alpha);
            AndroidInAppPurchaseManager.Instance.Consume("cube.smallbox");

            // 100 golds cost 10 money.
            OnServer(a => a.Money = 25);
            UI.SelectCharacterScreen screen = Host.Find<UI.SelectCharacterScreen>();
            screen.m_buyGoldsDlgPref.m_iGolds = 100;
            screen.OnPressShowBuyCoinsDlg();
            Assert.True(Run(() => Rc.Instance.Golds == 1100));
            Assert.Equal(15, Rc.Instance.Money);

            // A token not signed with the session's is refused.
            bool bAnswered = false;
            Rc.Instance.Token = "wrong";
            // bAnswered turns true only on a failed response.
            Rc.Instance.TryBuyGold(50, (h, r) => bAnswered = !((Ops.Cl2Sv_BuyGolds.Handler)h).Response.m_bSuccess);
            Assert.True(Run(() => bAnswered));
            // The refused purchase leaves the server account unchanged.
            Assert.Equal(1100, Me.Golds);
            Assert.Equal(15, Me.Money);
        }

        [Fact]
        public void RewardedAdsAndName()
        {
            Start();
            // The select screen starts an ad; the ads stand-in is never ready, so no button.
            Assert.True(Run(() => Me.AdTokens.Count == 1));
            UI.SelectCharacterScreen screen = Host.Find<UI.SelectCharacterScreen>();
            Run(() => false, 1.5f);
            // After 1.5 s, the show-ads button is still hidden.
            Assert.False(screen.m_showAds.gameObject.activeSelf);

            string strToken = Me.AdTokens.First();
            int iRewarded = 0;
            // The same token is sent twice; both answers are counted, but only successful ones set
            // golds.
            for (int i = 0; i < 2; ++i)
            {
                Ops.Cl2Rc_FinishRevardedAds.SendRequest(Rc.Instance, strToken, (h, r) =>
                {
                    if (((Ops.Cl2Rc_FinishRevardedAds.Handler)h).Response.m_bSuccess)
                    {
                        Rc.Instance.Golds = ((Ops.Cl2Rc_FinishRevardedAds.Handler)h).Response.m_iGolds;
                    }
                    ++iRewarded;
                });
            }
            Assert.True(Run(() => iRewarded == 2));
            // Golds rose by 50 in total even though the token was used twice.
            Assert.Equal(1050, Rc.Instance.Golds);

            // The new name is built from the account id, with "-x" appended when sent.
            string strName = "T" + Me.Id;
            byte[] codes = new byte[3];
            // Each slot stores 1 + the error code, so 0 means no answer yet.
            Ops.Cl2Rc_TryChangeName.SendRequest(Rc.Instance, "ab", (h, r) => codes[0] = (byte)(1 + ((Ops.Cl2Rc_TryChangeName.Handler)h).Response.m_iErrorCode));
            Ops.Cl2Rc_TryChangeName.SendRequest(Rc.Instance, strName + "-x", (h, r) => codes[1] = (byte)(1 + ((Ops.Cl2Rc_TryChangeName.Handler)h).Response.m_iErrorCode));
            string strTaken = null;
            lock (StandIn.Server.Sync)
            {
                // Another account takes this name under the server lock before the request is
                // sent.
                strTaken = Host.Server.Reception.CreateAccount("taken-" + Me.Id, "").Name = "Taken" + Me.Id;
            }
            Ops.Cl2Rc_TryChangeName.SendRequest(Rc.Instance, strTaken, (h, r) => codes[2] = (byte)(1 + ((Ops.Cl2Rc_TryChangeName.Handler)h).Response.m_iErrorCode));
            Assert.True(Run(() => codes.All(c => c > 0)));
            // "ab" fails with code 1, the new name succeeds with 0, and the taken name fails with
            // 2.
            Assert.Equal(new byte[] { 2, 1, 3 }, codes);
            Assert.Equal(strName + "-x", Me.Name);
        }

        [Fact]
        public void ChatSendReceiveStateAndBan()
        {
            Start(true);
            // 300 characters, more than the 250 that come back below.
            string strLong = new string('a', 300);
            Ops.Cl2Rc_ChatMessage.SendRequest(m_other.Rc, 1, EChatMessageType.Text, strLong);
            Assert.True(Run(() => Rc.Instance.GetChatMessages(1).Count == 1));
            SChatMessage message = Rc.Instance.GetChatMessages(1)[0];
            Assert.Equal(250, message.m_strMessage.Length);
            Assert.Equal(Them.Name, message.m_strName);
            Assert.Equal(Them.Id, message.m_iAccId);
            // The first message on the channel gets id 0.
            Assert.Equal(0, message.m_iMessageId);
            // The time is formatted from local time as "H:mm".
            Assert.Equal(DateTime.Now.ToString("H:mm"), message.m_strTime);
            Assert.Contains(1, Rc.Instance.NotReadedMessages);
            // The unread indicator's content becomes active.
            Assert.True(Run(() => Host.Find<UI.Social.Chat.ActiveIfNotReadMsg>().m_content.gameObject.activeSelf));

            // A closed channel hears nothing; channel 2 still does.
            Ops.Cl2Rc_ChatState.SendRequest(Rc.Instance, 1, EChatSatet.Close, 0);
            Assert.True(Run(() => Me.ClosedChannels.Contains(1)));
            Ops.Cl2Rc_ChatMessage.SendRequest(m_other.Rc, 1, EChatMessageType.Text, "hidden");
            Ops.Cl2Rc_ChatMessage.SendRequest(m_other.Rc, 2, EChatMessageType.Text, "seen");
            Assert.True(Run(() => Rc.Instance.GetChatMessages(2).Count == 1));
            // Channel 1 still holds only the first message, because "hidden" never arrived.
            Assert.Single(Rc.Instance.GetChatMessages(1));

            // A moderator bans the other player; its messages are dropped.
            OnServer(a => a.AccountType = 1);
            GameObject obj = new GameObject("ChatBanHammerDlg");
            // The dialog is built inactive so that its fields are set before it becomes active.
            obj.SetActive(false);
            UI.Social.Chat.ChatBanHammerDlg dlg = obj.AddComponent<UI.Social.Chat.ChatBanHammerDlg>();
            dlg.m_userName = new GameObject("name").AddComponent<UnityEngine.UI.Text>();
            dlg.m_buttons = new GameObject("buttons").transform;
            dlg.ChannelId = 2;
            dlg.AccountId = Them.Id;
            dlg.UserName = Them.Name;
            dlg.Message = "seen";
            obj.SetActive(true);
            dlg.OnActivateBanHammer();
            // Ban(2) closes the dialog and, as the check below shows, bans the other player for
            // 120 minutes.
            dlg.Ban(2);
            Assert.False(obj.activeSelf);
            Assert.True(Run(() => Them.ChatBannedMinutes == 120));
            Ops.Cl2Rc_ChatMessage.SendRequest(m_other.Rc, 2, EChatMessageType.Text, "banned");
            Ops.Cl2Rc_ChatMessage.SendRequest(Rc.Instance, 2, EChatMessageType.Text, "mine");
            // The two messages on channel 2 are "seen" and "mine"; the banned player's message was
            // dropped.
            Assert.True(Run(() => Rc.Instance.GetChatMessages(2).Count == 2));
            Assert.Equal("mine", Rc.Instance.GetChatMessages(2)[1].m_strMessage);
        }

        [Fact]
        public void FriendsFindInfoRequestAcceptAndOnlineState()
        {
            Start(true);
            // The name is sent in upper case, so the search has to match regardless of case.
            Ops.Cl2Rc_FindFriend.Handler find = Ops.Cl2Rc_FindFriend.SendRequest(Rc.Instance, Them.Name.ToUpper());
            Ops.Cl2Rc_GetUserInfo.Handler info = Ops.Cl2Rc_GetUserInfo.SendRequest(Rc.Instance, Them.Id);
            // Both requests are sent before waiting, so one Run covers both answers.
            Assert.True(Run(() => find.Response.m_arNames != null && info.Response.m_name != null));
            // The found names are indexed by account id.
            Assert.Equal(Them.Name, find.Response.m_arNames[Them.Id]);
            Assert.Equal(Them.Name, info.Response.m_name);
            Assert.True(info.Response.m_online);

            Rc2Cl_AddFriendRequest request = null;
            // The other player receives the request through its own event.
            m_other.Rc.OnAddFriendRequest += r => request = r;
            Ops.Cl2Rc_TryAddFriend.SendRequest(Rc.Instance, Them.Id);
            Assert.True(Run(() => request != null));
            Assert.Equal(Rc.Instance.AccountId, request.m_senderAccId);

            // Accepting names the sender's account id.
            Ops.Cl2Rc_AddFriendSuccess.SendRequest(m_other.Rc, request.m_senderAccId);
            Assert.True(Run(() => Rc.Instance.Friends.Count == 1 && m_other.Rc.Friends.Count == 1));
            Assert.True(Rc.Instance.Friends[0].online);
            Assert.Equal(Rc.Instance.AccountId, m_other.Rc.Friends[0].id);

            // The peer is private on Rc, so reflection reaches it to drop the other player's
            // connection.
            Peer peer = (Peer)typeof(Rc).GetField("m_peer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_other.Rc);
            peer.Disconnect();
            // My friend list shows the other player as offline after its disconnect.
            Assert.True(Run(() => !Rc.Instance.Friends[0].online));
        }

        [Fact]
        public void SquadInviteReadyExitAndLeaderStart()
        {
            Start(true);
            UI.Group.GroupDlg groupDlg = Host.Find<UI.Group.GroupDlg>();
            Rc2Cl_ChangeGroupState last = null;
            // last keeps the most recent group state the other player received.
            m_other.Rc.OnChangeGroupState += s => last = s;

            // form runs twice: first here, and again after the squad is disbanded.
            Action form = () =>
            {
                Rc2Cl_GroupRequest invite = null;
                // Assigned with = so each run of form replaces the previous invite handler.
                m_other.Rc.OnGroupRequest = r => invite = r;
                Ops.Cl2Rc_TryAddToGroup.SendRequest(Rc.Instance, Them.Id);
                Assert.True(Run(() => invite != null));
                Ops.Cl2Rc_AddToGroupSuccess.SendRequest(m_other.Rc, invite.m_accId);
                // Waits until my group has its second member and the other player also has a
                // group.
                Assert.True(Run(() => Rc.Instance.Group != null && Rc.Instance.Group.Members[1] != null && m_other.Rc.Group != null));
            };
            form();
            // The inviter holds slot 0.
            Assert.Equal(Rc.Instance.AccountId, m_other.Rc.Group.Members[0].accountId);
            Assert.Equal(Them.Name, groupDlg.m_arSlots[1].m_name.text);

            UI.SelectCharacterScreen screen = Host.Find<UI.SelectCharacterScreen>();
            screen.OnPressStartReady();
            Assert.True(Run(() => Rc.Instance.Group.Members[0].ready && groupDlg.m_arSlots[0].m_stateReady.gameObject.activeSelf));

            // A member's start is ignored; its ready after it still comes.
            Ops.Cl2Rc_GroupAction.SendRequest(m_other.Rc, EGroupAction.eStart);
            Ops.Cl2Rc_GroupAction.SendRequest(m_other.Rc, EGroupAction.eReady);
            Assert.True(Run(() => Rc.Instance.Group.Members[1].ready));
            // The member's start did not start the game: the last state is not StartGame and the
            // level is still SelectCharacter.
            Assert.NotEqual((byte)EGroupStateCommand.StartGame, last.m_state);
            Assert.Equal("SelectCharacter", Application.loadedLevelName);

            // Exit from a squad of two disbands it.
            groupDlg.OnPressExitGroup();
            Assert.True(Run(() => Rc.Instance.Group == null && m_other.Rc.Group == null));
            // Alpha 0 means the group dialog is hidden.
            Assert.Equal(0f, groupDlg.m_canvasGroup.alpha);

            form();
            screen.OnPressStartReady();
            Assert.True(Run(() => Rc.Instance.Group.Members[0].ready));
            screen.OnPressStartBtn();
            // The leader's start loads another level and sends StartGame to the member.
            Assert.True(Run(() => Application.loadedLevelName != "SelectCharacter"));
            Assert.Equal((byte)EGroupStateCommand.StartGame, last.m_state);
        }

        [Fact]
        public void UpgradeStartCheckFinishAndChange()
        {
            Start();
            // Items[0] is the account's only vehicle item at this point.
            int iItemId = Rc.Instance.Items[0].id.Value;
            Ops.Cl2Rc_TryStartUpgrade.SendRequest(Rc.Instance, EUpgradeType.Armor, 2, false);
            Assert.True(Run(() => Rc.Instance.ActiveUpgrade != null));
            // Golds drop by the level-1 start price, computed with the same formula.
            Assert.Equal(1000 - StaticData.Upgrades.UpgradesInfo.CalcStartPrice(1, 2), Rc.Instance.Golds);
            // upgrade_armor reads -1 while the upgrade runs.
            Assert.Equal(-1, Rc.Instance.Items[0].upgrade_armor.Value);
            Assert.Equal(StaticData.Upgrades.UpgradesInfo.CalcTimeSeconds(1, 2), Rc.Instance.ActiveUpgrade.TimeDiff);

            // The status check answers the running upgrade; a second start is refused.
            Rc.Instance.ActiveUpgrade = null;
            Ops.Cl2Rc_TryStartUpgrade.Handler check = Ops.Cl2Rc_TryStartUpgrade.SendRequest(Rc.Instance, EUpgradeType.Armor, 2, true);
            Ops.Cl2Rc_TryStartUpgrade.Handler again = Ops.Cl2Rc_TryStartUpgrade.SendRequest(Rc.Instance, EUpgradeType.Speed, 2, false);
            // A second upgrade of another type, sent while one is running, is refused with error
            // code 2.
            Assert.True(Run(() => again.Response.m_iErrorCode == 2 && Rc.Instance.ActiveUpgrade != null));
            Assert.Equal(iItemId, Rc.Instance.ActiveUpgrade.ItemId);
            Assert.Equal(EUpgradeType.Armor, Rc.Instance.ActiveUpgrade.UpgradeType);
            // The refused track upgrade leaves its level at 0.
            Assert.Equal(0, Rc.Instance.Items[0].upgrade_track.Value);

            // Not over yet, then too little money, then paid.
            Ops.Cl2Rc_TryEndUpgrade.Handler wait = Ops.Cl2Rc_TryEndUpgrade.SendRequest(Rc.Instance, EUpgradeType.Armor, iItemId, false);
            Ops.Cl2Rc_TryEndUpgrade.Handler poor = Ops.Cl2Rc_TryEndUpgrade.SendRequest(Rc.Instance, EUpgradeType.Armor, iItemId, true);
            Assert.True(Run(() => poor.Response.m_retCode == 1));
            Assert.Equal(2, wait.Response.m_retCode);
            Rc2Cl_ChangeItemUpgrade change = null;
            Rc.Instance.OnChangeItemUpgrade += c => change = c;
            // 10 money is enough to pay for finishing at once.
            OnServer(a => a.Money = 10);
            Ops.Cl2Rc_TryEndUpgrade.SendRequest(Rc.Instance, EUpgradeType.Armor, iItemId, true);
            Assert.True(Run(() => change != null));
            Assert.Null(Rc.Instance.ActiveUpgrade);
            // Money drops by the level-1 end price.
            Assert.Equal(10 - StaticData.Upgrades.UpgradesInfo.CalcEndPrice(1, 2), Rc.Instance.Money);
            Assert.Equal(1, change.m_upgradeArmor);
            // The armor level moves from -1 to 1.
            Assert.Equal(1, Rc.Instance.Items[0].upgrade_armor.Value);
        }

        [Fact]
        public void SaleAfterADayAtHalfPrice()
        {
            Start();
            Assert.Null(Rc.Instance.SalesInfo);
            // Backdating the account's creation by two days puts it past a day old, which the sale
            // requires.
            OnServer(a => a.Created = DateTime.UtcNow.AddDays(-2));
            // The Rc that RcClient holds after the disconnect is the one whose listener is set
            // below.
            Reseption.RcClient.Instance.Disconnect();
            // The next reception's listener hears the sale.
            string strSaleToken = null;
            int iSaleVehicle = 0;
            Reseption.RcClient.Instance.Rc.OnStartSales = (strToken, iVehicle) => { strSaleToken = strToken; iSaleVehicle = iVehicle; };
            Assert.True(Run(() => Rc.Instance.SalesInfo != null));
            // The sale is for vehicle 6, and the listener received the same token and vehicle.
            Assert.Equal(6, Rc.Instance.SalesInfo.vehicleId);
            Assert.Equal(Rc.Instance.SalesInfo.token, strSaleToken);
            Assert.Equal(6, iSaleVehicle);

            // Passing the sale token makes the reception charge the sale price.
            Rc.Instance.TryBuyVehicle(6, "", "", Rc.Instance.SalesInfo.token);
            Assert.True(Run(() => Rc.Instance.Items.Count == 2));
            // Half of 350 is 175, which leaves 825 of the 1000.
            Assert.Equal(1000 - 350 / 2, Rc.Instance.Golds);
        }

        [Fact]
        public void PauseOverThirtySecondsDropsBothAndQuitDisconnects()
        {
            Start();
            Host.Find<UI.SelectCharacterScreen>().OnPressStartBtn();
            // Waits until the battle has an avatar, so the game connection is up.
            Assert.True(Run(() => NetGame.Instance != null && NetGame.Instance.Avatar != null));
            Rc rc = Rc.Instance;
            EntryPoint.AppEntry entry = Host.Find<EntryPoint.AppEntry>();
            // m_timeBackground is private, so reflection is used to move the pause's start back.
            FieldInfo time = typeof(EntryPoint.AppEntry).GetField("m_timeBackground", BindingFlags.NonPublic | BindingFlags.Instance);

            // A short pause keeps both.
            EngineHost.SendApplicationPause(true);
            EngineHost.SendApplicationPause(false);
            // A pause and resume in the same moment keeps the same Rc.
            Assert.Same(rc, Rc.Instance);

            EngineHost.SendApplicationPause(true);
            // Subtracting 31 s makes the pause look longer than 30 s when the game resumes.
            time.SetValue(entry, (double)time.GetValue(entry) - 31);
            EngineHost.SendApplicationPause(false);
            // A new Rc has logged in and the select screen is back.
            Assert.True(Run(() => Rc.Instance != rc && Rc.Instance.Token != null && Host.Find<UI.SelectCharacterScreen>() != null));
            // The battle server has no connected player left for the old account.
            Assert.True(Run(() => !Host.Server.Game.Players.Any(p => p.Connection != null && p.Data.m_accountId == rc.AccountId)));

            Host.Find<UI.SelectCharacterScreen>().OnPressStartBtn();
            Assert.True(Run(() => NetGame.Instance != null && NetGame.Instance.Avatar != null && NetGame.Instance != null));
            EngineHost.SendApplicationQuit();
            // Quitting removes the player from the battle server entirely, not only its
            // connection.
            Assert.True(Run(() => !Host.Server.Game.Players.Any(p => p.Data.m_accountId == rc.AccountId)));
        }
    }
}
