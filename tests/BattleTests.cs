using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;
using UnityEngine;
using ExitGames.Client.Photon;
using MMO.Client.Unity;
using MMO.Client.Unity.Items;
using MMO.Client.Unity.World.Objects;
using MMO.Client.Unity.World.Rules;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Client.Unity.Reseption;
using Example;

namespace Tests
{
    /// <summary>
    /// G3-G9: a battle of the program's player (A, team 1) and a second player (B, team 0) driven
    /// by hand through its own NetGame, against the server stand-in's world.
    /// </summary>
    public class BattleTests : IDisposable
    {
        // The second player's listener: it only logs errors.
        private class Listener : IGameListener
        {
            public bool IsDebugLogEnabled { get { return false; } }
            public void LogDebug(NetGame game, string message) { }
            public void LogError(NetGame game, string message) { Console.WriteLine("B: " + message); }
            public void OnConnect(NetGame game) { }
            public void OnSpawnLocalPlayer(NetGame game, Item item, string strPrefabName, Vector3 pos) { }
            public void OnDisconnect(NetGame game, StatusCode returnCode) { }
            public void OnItemAdded(NetGame game, Item item) { }
            public void OnItemRemoved(NetGame game, Item item) { }
            public void OnSceneObjectAdded(SceneObjectWrapper so) { }
            public void ShowKillInfo(NetGame game, string killer, string target) { }
            public void OnGameEnd(int iWinnerTeam, List<PlayerInfo> arPlayersInfo) { }
            public void OnGameRulerEvent(NetGame game, int iEvent, Hashtable param) { }
        }

        /// <summary>
        /// B's own NetGame. It is not NetGame.Instance, and it only advances when Run calls its
        /// OnUpdate.
        /// </summary>
        private NetGame m_b;
        /// <summary>
        /// Setting this to false stops Run from ticking B. The game-end test does this once B's
        /// client has no level left to follow.
        /// </summary>
        private bool m_bPumpB = true;
        private readonly Listener m_bListener = new Listener();
        /// <summary>
        /// These are level objects that StartBattle looks up by name. Their numeric suffix is the
        /// id the server uses for them, so "Destroyable4" is World.Objects[4] and "BigRoket5" is
        /// replication id 5.
        /// </summary>
        private Destroyable m_wall;
        private BigRoket m_rocket;
        private SceneObjectWrapper m_altBonus, m_fixedBonus;

        /// <summary>
        /// Read through Host each time, so it always refers to the game application of the server
        /// that is running now.
        /// </summary>
        private static StandIn.GameApp Server { get { return Host.Server.Game; } }
        /// <summary>
        /// After the game is exited, Core.Game.Instance.NetGame is null (see the game-end test), so
        /// A can be null at that point.
        /// </summary>
        private static NetGame A { get { return Core.Game.Instance.NetGame; } }

        /// <summary>
        /// Stops the host first. B is then disconnected only if it has not already reached the
        /// Disconnected state.
        /// </summary>
        public void Dispose()
        {
            Host.Stop();
            if (m_b != null && m_b.State != MMO.Client.Unity.GameStates.GameState.Disconnected)
            {
                m_b.SetDisconnected(StatusCode.Disconnect);
            }
            // Static: the next test's start waits for a game of its own.
            NetGame.Instance = null;
        }

        private bool Run(Func<bool> condition, float fSeconds = 10)
        {
            // Wraps Host.RunUntil and adds one tick of B before each check, so B's events are
            // handled while the host's frames advance. The result is whatever Host.RunUntil
            // reports for the condition within fSeconds.
            return Host.RunUntil(() =>
            {
                if (m_bPumpB && m_b != null && m_b.State != MMO.Client.Unity.GameStates.GameState.Disconnected)
                {
                    m_b.OnUpdate();
                }
                return condition();
            }, fSeconds);
        }

        private static Item ItemOf(NetGame game, NetGame owner)
        {
            // The owner's avatar as the given client sees it. Callers treat a null result as "not
            // subscribed yet" and keep waiting.
            Item item;
            game.TryGetItem(EItemType.Avatar, owner.Avatar.Id, out item);
            return item;
        }

        private static Item FirstBullet(NetGame game)
        {
            Dictionary<string, Item> bullets;
            // A null result means the client has no bullets of any kind yet.
            return game.Items.TryGetValue(EItemType.Bullet, out bullets) ? bullets.Values.First() : null;
        }

        private static StandIn.Player PlayerOf(NetGame game)
        {
            return Server.Players.Find(p => p.ItemId == game.Avatar.Id);
        }
        // The host's physics: a trigger message.
        private static void Call(object target, string strMethod, params object[] args)
        {
            // Searches instance methods by name, public or not, so a private Unity message such as
            // OnTriggerEnter can be invoked directly.
            target.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        // The level's scene object of that name (example/Scenes.cs builds them).
        private static T LevelObject<T>(string strName) where T : Component
        {
            // Looks the named child up under the transform of the program's level Scene, then
            // takes its component of type T.
            return (T)Host.Find<MMO.Client.Unity.World.Scene>().transform.Find(strName).GetComponent(typeof(T));
        }

        /// <summary>
        /// B enters first (its NetGame made first, so the program's game is NetGame.Instance), then
        /// A through the program's start; the level gets the stand-in level's scene objects.
        /// </summary>
        private void StartBattle()
        {
            // Starts the program and waits for the character selection screen before the server is
            // set up.
            Host.Start();
            Assert.True(Host.RunUntil(() => Host.Find<UI.SelectCharacterScreen>() != null));

            StandIn.Account account;
            // The server's connection threads handle requests under the same lock, so this lock
            // keeps the setup from interleaving with them. Clearing Players removes any previous
            // test's players. The Guid keeps each login unique.
            lock (StandIn.Server.Sync)
            {
                Server.Players.Clear();
                account = Host.Server.Reception.CreateAccount("bob" + Guid.NewGuid(), "p");
                account.Name = "Bob";
                account.Token = "tokenB";
                Server.AddPlayer(account, 2, "gameB");
            }
            m_b = new NetGame(m_bListener, new NetSettings { ServerAddress = Server.Address, ApplicationName = "MMO" });
            m_b.Init(new Peer(m_b, ConnectionProtocol.Udp, false));
            Assert.True(Run(() => m_b.State == MMO.Client.Unity.GameStates.GameState.Connected));
            // B's scene sits on an inactive GameObject of its own, apart from the program's level.
            GameObject bScene = new GameObject("SceneOfB");
            bScene.SetActive(false);
            m_b.SetActiveScene(bScene.AddComponent<MMO.Client.Unity.World.Scene>());
            // Enters the world with the id and token set on the account above. The wait ends once
            // B has an avatar.
            MMO.Client.Unity.Operations.EnterToWorld.SendRequest(m_b, account.Id, account.Token, null);
            Assert.True(Run(() => m_b.Avatar != null));

            // Signed in to the game service, as the achievements button does.
            Host.Find<UI.SelectCharacterScreen>().OnPressShowAchievements();
            // Starting the battle loads the level. The level objects can only be looked up once
            // its Scene exists.
            Host.Find<UI.SelectCharacterScreen>().OnPressStartBtn();
            Assert.True(Run(() => Host.Find<MMO.Client.Unity.World.Scene>() != null));
            m_altBonus = LevelObject<SceneObjectWrapper>("BonusGenerator2");
            m_fixedBonus = LevelObject<SceneObjectWrapper>("BonusGenerator3");
            m_wall = LevelObject<Destroyable>("Destroyable4");
            m_rocket = LevelObject<BigRoket>("BigRoket5");
            // Both sides must see each other's avatar, A's avatar must be on team 1, and the wall
            // must be at full hp (2), before any test goes on.
            Assert.True(Run(() => A != null && A.Avatar != null && ItemOf(A, m_b) != null && ItemOf(A, m_b).IsVisible
                && ItemOf(m_b, A) != null && A.Avatar.Team == 1 && m_wall.hp == 2));
        }

        [Fact]
        public void OtherPlayersAndBulletsAreFollowedAndReleased()
        {
            StartBattle();
            Item bOnA = ItemOf(A, m_b);
            // The avatar's view is reached through the item's UserData. The view must point back
            // to the same item.
            LevelObjects.ItemView view = (LevelObjects.ItemView)((Core.ItemUserData)bOnA.UserData).m_unityObject.GetComponent<LevelObjects.ItemView>();
            Assert.Same(bOnA, view.Item);
            // The "name" property carries the account name set in StartBattle, and B's team is 0.
            Assert.Equal("Bob", bOnA.Property["name"]);
            Assert.Equal(0, bOnA.Team);

            // B moves, looks and shoots: A follows, the bullet is B's and goes after its life time.
            m_b.Avatar.RequestMove(new Vector3(30, 0, 40), new Vector3(1, 0, 0), true);
            m_b.Avatar.RequestLookToPoint(new Vector3(5, 0, 6));
            Assert.True(m_b.Avatar.TryAttack(new Vector3(30, 0, 40), new Vector3(0, 0, 1)));
            Item bullet = null;
            // A must see B at (30, 40), moving, looking at z 6, and must see the bullet that B
            // fired.
            Assert.True(Run(() => bOnA.Position.x == 30 && bOnA.Position.z == 40 && bOnA.IsMoving && bOnA.LookTarget.z == 6
                && (bullet = FirstBullet(A)) != null));
            Assert.Same(bOnA, ((Bullet)bullet).Caster);
            Assert.Equal(0, bullet.Team);
            Assert.True(Host.Find<LevelObjects.Bullet>() != null);
            Assert.True(Run(() => bullet.IsDestroyed));

            // A kills B: state, properties and the respawn teleport reach A's client.
            int iRevision = bOnA.PropertyRevision;
            lock (StandIn.Server.Sync)
            {
                // B is moved to x 70 before the kill, so the later check for x 10 shows that the
                // respawn really teleported B.
                PlayerOf(m_b).X = 70;
                Server.World.Kill(PlayerOf(A), PlayerOf(m_b));
            }
            // Each counter goes from 0 to 1: B's deaths as A sees them, and A's own kills.
            Assert.True(Run(() => bOnA.State == EItemStates.Death && ((AvatarItem)bOnA).DeathStats == 1 && A.Avatar.KillsStats == 1));
            Assert.True(bOnA.PropertyRevision > iRevision);
            Assert.True(Run(() => bOnA.State == EItemStates.Idle && bOnA.Position.x == 10));

            // An unsubscribe of an area never subscribed still removes the item.
            A.OnEvent(new EventData { Code = (byte)EDataType.ItemUnsubscribed, Parameters = new ItemUnsubscribed(5, bOnA.Id, (byte)EItemType.Avatar).To() });
            Assert.True(bOnA.IsDestroyed);
            Assert.Null(view.Item);
            Assert.False(A.TryGetItem(EItemType.Avatar, bOnA.Id, out bOnA));

            // An item of another type is ignored.
            A.OnEvent(new EventData { Code = (byte)EDataType.ItemSubscribed, Parameters = new ItemSubscribed("odd", 1, 2, new float[3], 0, 0, null, new Hashtable()).To() });
            Assert.False(A.TryGetItem((EItemType)2, "odd", out bOnA));

            // A bullet whose prefab has no view: one retry, then the bullet goes on without one.
            GameObject viewless = new GameObject("Bullet_3");
            EngineHost.Register("Bullet_3", viewless);
            viewless.AddComponent<Utils.ObjectInPool>();
            A.OnEvent(new EventData { Code = (byte)EDataType.ItemSubscribed, Parameters = new ItemSubscribed("shot", 1, (byte)EItemType.Bullet, new float[3], 0, 0, m_b.Avatar.Id, new Hashtable { { "bulletid", 3 } }).To() });
            // The bullet is still added as an item.
            Assert.True(A.TryGetItem(EItemType.Bullet, "shot", out bullet));
        }

        [Fact]
        public void OwnActionsFollowTheWeaponRules()
        {
            StartBattle();
            MyItem me = A.Avatar;
            Item aOnB = ItemOf(m_b, A);
            // Moves A to (60, 50), looking toward x 50. B's copy of A must follow both.
            me.RequestMove(new Vector3(60, 0, 50), Vector3.zero, false);
            me.RequestLookToPoint(new Vector3(50, 0, 50));

            // Base weapon: unlimited ammo, cooldown 0.7 s; the explosion at the wall hits it.
            Assert.Equal(1, me.CurrWeapon.Id);
            Assert.True(me.TryAttack(new Vector3(60, 0, 50), new Vector3(-1, 0, 0)));
            // The answer restarts the cooldown: a shot right after it is refused.
            Assert.True(Run(() => me.CurrWeapon.CooldownProgress < 1));
            Assert.False(me.TryAttack(new Vector3(60, 0, 50), new Vector3(-1, 0, 0)));
            Item bullet = null;
            Assert.True(Run(() => aOnB.Position.x == 60 && aOnB.LookTarget.x == 50
                && (bullet = FirstBullet(A)) != null));
            Assert.True(bullet.IsMine);
            // The explosion at (50, 0, 50) is next to the wall. Its hp goes from 2 to 1 and the
            // bullet is destroyed.
            Assert.True(me.TryCreateExplosion(new Vector3(50, 0, 50), bullet.Id));
            Assert.True(Run(() => bullet.IsDestroyed && m_wall.hp == 1));

            // A weapon A doesn't hold: the request goes, the server refuses, nothing is spent.
            MMO.Client.Unity.Weapon.BaseWeapon notHeld = new MMO.Client.Unity.Weapon.BaseWeapon(2, me);
            bool bAnswered = false;
            Assert.True(notHeld.TryAttack(Vector3.zero, new Vector3(0, 0, 1)));
            MMO.Client.Unity.Operations.TryAttack.SendRequest(A, me, 2, Vector3.zero, Vector3.zero, (h, r) => bAnswered = r != EOpRet.SUCCESS);
            Assert.True(Run(() => bAnswered));
            // After the refusal, the local weapon still holds its 30 bullets and shows no cooldown
            // running.
            Assert.Equal(30, notHeld.CurrBulletsCount);
            Assert.True(notHeld.CooldownProgress > 1);

            // Pick-ups: the alternative bonus (alt_add_speed) and the fixed one (au_add_hp, one shot,
            // no cooldown) through the generators' triggers.
            Collider body = ((Core.ItemUserData)me.UserData).m_unityObject.gameObject.AddComponent<BoxCollider>();
            // B's client looks its interactors up in NetGame.Instance too, so instances are counted once.
            HashSet<int> interactors = new HashSet<int>();
            // Interactor instances go into a set, so each one counts once even when it arrives
            // through both clients.
            me.AddInteractor = (item, iInteractor, iInstance) => interactors.Add(iInstance);
            Call(m_altBonus, "OnTriggerEnter", body);
            // The pick-up is done when A holds an alternative weapon and the generator reports
            // that it no longer has a bonus.
            Assert.True(Run(() => me.AltWeapon != null && Equals(m_altBonus.GetProperty("haveBonus"), false)));
            Assert.Equal(6, me.AltWeapon.Id);
            // The result is ignored. This only lets time pass beyond the alternative weapon's
            // cooldown before the next attack.
            Run(() => Time.time > me.AltWeapon.Cooldown);
            Call(m_fixedBonus, "OnTriggerEnter", body);
            // The fixed bonus replaces the current weapon with id 13.
            Assert.True(Run(() => me.CurrWeapon.Id == 13));
            Assert.True(me.TryAltAttack(Vector3.zero, new Vector3(0, 0, 1)));
            Assert.True(me.TryAttack(Vector3.zero, new Vector3(0, 0, 1)));
            // One alternative shot and one main shot: the one-shot weapon is now empty, and each
            // shot produced one interactor, giving two distinct instances.
            Assert.True(Run(() => me.CurrWeapon.CurrBulletsCount == 0 && interactors.Count == 2));
            Assert.False(me.TryAttack(Vector3.zero, new Vector3(0, 0, 1)));
            // The flag starts at true, so the wait only ends on an answer other than SUCCESS. This
            // second pick-up from the fixed generator is the one the server must refuse.
            bool bTaken = true;
            MMO.Client.Unity.Operations.TryPickUp.SendRequest(A, me, m_fixedBonus, (h, r) => bTaken = r == EOpRet.SUCCESS);
            Assert.True(Run(() => !bTaken));

            MMO.Client.Unity.Operations.Cl2Sv_CheatsDetected.SendRequest(A, me.Id, (MMO.Common.Operations.ECheatType)2, me.Position);
            // The server records each cheat report as "itemId:cheatType".
            Assert.True(Run(() => Server.CheatReports.Contains(me.Id + ":2")));
        }

        [Fact]
        public void SceneObjectsReplicateAndHandleEvents()
        {
            StartBattle();
            // A spawn delay of 3 s. The HUD test's respawn counter starts from this same value.
            Assert.Equal(3f, A.Scene.RulesImpl.GetSpawnDelay());
            Assert.True(m_wall.Enabled);

            // The wall's last hp: the death event disables it and spawns the pooled effect.
            lock (StandIn.Server.Sync)
            {
                // This sets the server-side wall (object 4) to its last hp, so a single explosion
                // kills it.
                Server.World.Objects[4]["hp"] = 1;
            }
            MyItem me = A.Avatar;
            me.RequestMove(new Vector3(55, 0, 50), Vector3.zero, false);
            Assert.True(me.TryAttack(new Vector3(55, 0, 50), new Vector3(-1, 0, 0)));
            Item bullet = null;
            Assert.True(Run(() => (bullet = FirstBullet(A)) != null));
            // The return value is not checked here. Only the wall's death event matters.
            me.TryCreateExplosion(new Vector3(50, 0, 50), bullet.Id);
            Assert.True(Run(() => !m_wall.Enabled));
            Assert.True(m_wall.isDead);
            // The wall's death takes an effect from the pool.
            Assert.Contains(EngineHost.FindActive("ObjectInPool"), c => c.name.StartsWith("Effect"));

            // The rocket explodes as it is disabled.
            A.OnEvent(new EventData { Code = (byte)EDataType.SceneObjectReplication, Parameters = new SceneObjectReplication(5, new Hashtable { { "$enabled", false } }, new Hashtable()).To() });
            Assert.False(m_rocket.gameObject.activeSelf);
            // Two pooled effects are active now: the wall's and the rocket's.
            Assert.Equal(2, EngineHost.FindActive("ObjectInPool").Count(c => c.name.StartsWith("Effect")));

            // An object under an inactive parent is switched off too.
            GameObject holder = new GameObject("Holder");
            holder.SetActive(false);
            m_fixedBonus.transform.SetParent(holder.transform, false);
            A.OnEvent(new EventData { Code = (byte)EDataType.SceneObjectReplication, Parameters = new SceneObjectReplication(3, new Hashtable { { "$enabled", false } }, new Hashtable()).To() });
            Assert.False(m_fixedBonus.gameObject.activeSelf);

            // An interactor on two players reaches both.
            List<string> interactors = new List<string>();
            A.Avatar.AddInteractor = (item, iInteractor, iInstance) => interactors.Add(item.Id);
            // Both avatar items share one callback, so an interactor listing both avatars adds two
            // entries.
            ItemOf(A, m_b).AddInteractor = A.Avatar.AddInteractor;
            A.OnEvent(new EventData { Code = (byte)EDataType.CreateInteractor, Parameters = new CreateInteractor(1, 77, new Hashtable { { A.Avatar.Id, true }, { m_b.Avatar.Id, true } }).To() });
            Assert.Equal(2, interactors.Count);

            // Replication of an id the level doesn't have is dropped.
            A.OnEvent(new EventData { Code = (byte)EDataType.SceneObjectReplication, Parameters = new SceneObjectReplication(99, new Hashtable { { "hp", 5 } }, new Hashtable()).To() });
            // The wall stays at the 0 hp of its death, because the replication for id 99 changed
            // nothing.
            Assert.Equal(0, m_wall.hp);
        }

        [Fact]
        public void GameEndShowsTheScoreboardAndExits()
        {
            StartBattle();
            Core.Game game = Core.Game.Instance;
            // The local kill count is private and is read by reflection.
            FieldInfo killCount = typeof(Core.Game).GetField("m_iLocalPlayerKillCount", BindingFlags.Instance | BindingFlags.NonPublic);
            List<string> feed = new List<string>();
            game.GameRules_OnKill = (killer, target) => feed.Add(killer + ">" + target);
            // Gold and experience before the round, used below to check the reward.
            int iGolds = Rc.Instance.Golds, iXp = Rc.Instance.Xp;
            lock (StandIn.Server.Sync)
            {
                // A third account that no client plays joins the game.
                StandIn.Account absent = Host.Server.Reception.CreateAccount("carl" + Guid.NewGuid(), "p");
                Server.AddPlayer(absent, 2, "gameC");
                Server.World.Kill(PlayerOf(m_b), PlayerOf(A));
                // B kills A twice. Both kills reach the kill feed, while A's own kill count stays
                // at 0.
                Server.World.Kill(PlayerOf(m_b), PlayerOf(A));
            }
            Assert.True(Run(() => feed.Count == 2));
            Assert.Equal(0, killCount.GetValue(game));

            // B's client stays out from here: it has no level to end.
            m_bPumpB = false;
            // Ten kills in a row: the tenth, signed in since the start, unlocks the achievement. It
            // also wins the round for team 1.
            string printed = ScreenTests.Printed(() =>
            {
                // Captures what the program prints while running the block, until the final dialog
                // appears.
                lock (StandIn.Server.Sync)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        // A kills B ten times in a row.
                        Server.World.Kill(PlayerOf(A), PlayerOf(m_b));
                    }
                }
            }, () => Host.Find<UI.Battle.GameFinalDlg>() != null);
            Assert.NotNull(Host.Find<UI.Battle.GameFinalDlg>());
            Assert.Equal(10, killCount.GetValue(game));
            // The achievement is unlocked exactly once, even though there were ten kills.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(printed, "UnlockAchievement god_of_war"));
            Assert.Equal(Rc.Instance.UserName + ">Bob", feed.Last());
            // The round's reward: 150 gold and 210 experience.
            Assert.Equal(iGolds + 150, Rc.Instance.Golds);
            Assert.Equal(iXp + 210, Rc.Instance.Xp);

            UI.Battle.GameFinalDlg dlg = Host.Find<UI.Battle.GameFinalDlg>();
            // The blue team list has two rows. The first row is A, with 10 kills, 2 deaths (B's
            // two kills above) and the selection mark; the second row is Bob, without the mark.
            Assert.Equal(2, dlg.m_blueTeamList.childCount);
            UI.Battle.TeamListElement first = dlg.m_blueTeamList.GetChild(0).GetComponent<UI.Battle.TeamListElement>();
            UI.Battle.TeamListElement second = dlg.m_blueTeamList.GetChild(1).GetComponent<UI.Battle.TeamListElement>();
            Assert.Equal("10", first.m_kills.text);
            Assert.Equal("2", first.m_death.text);
            Assert.True(first.m_selected.gameObject.activeSelf);
            Assert.Equal("Bob", second.m_name.text);
            Assert.False(second.m_selected.gameObject.activeSelf);

            // Exit leaves the game, so the program's NetGame is cleared and the character
            // selection screen comes back.
            dlg.m_exit.onClick.Invoke();
            Assert.Null(game.NetGame);
            Assert.True(Run(() => Host.Find<UI.SelectCharacterScreen>() != null));
        }

        [Fact]
        public void HudShowsPingTimersTeamsAndMenu()
        {
            StartBattle();
            UI.Battle.BattleUi ui = Host.Find<UI.Battle.BattleUi>();
            ui.m_teamListDlg.gameObject.SetActive(false);
            Assert.True(Run(() => ui.m_textPing.text != null && ui.m_textPing.text.StartsWith("Ping: ")));
            // The round clock starts just under ten minutes, for example "9:58", and must change
            // while frames run.
            Assert.StartsWith("9:5", ui.m_textRoundTime.text);
            // The round clock runs on.
            string strRoundTime = ui.m_textRoundTime.text;
            Assert.True(Run(() => ui.m_textRoundTime.text != strRoundTime));

            ui.OnShowCommandsInfoDlg();
            // Each team list holds one line per player: the name, then two counts, here "0/0".
            // Team 0 is Bob; team 1 is A, named from Rc.
            Assert.Equal("Bob 0/0\n", ui.m_teamListDlg.m_arTeamLists[0].text);
            Assert.EndsWith(" 0/0\n", ui.m_teamListDlg.m_arTeamLists[1].text);
            ui.OnShowBattleMenu();
            Assert.Same(ui, ui.m_battleMenu.BattleUi);

            // Own death: the respawn timer counts the spawn delay down and hides.
            lock (StandIn.Server.Sync)
            {
                // B kills A. The respawn counter appears, shows "3" (the spawn delay), then hides
                // once the delay has passed.
                Server.World.Kill(PlayerOf(m_b), PlayerOf(A));
            }
            Assert.True(Run(() => ui.m_respTimeCounter.gameObject.activeSelf));
            Assert.Equal("3", ui.m_respTimeCounter.m_time.text);
            Assert.True(Run(() => !ui.m_respTimeCounter.gameObject.activeSelf));

            // The fps sampling runs with the ping's: its sum has grown past the first sample.
            int iFirst = (int)(1f / Host.FrameTime);
            Assert.True((int)typeof(UI.Battle.BattleUi).GetField("m_iAccumFps", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui) > iFirst);
            // The statistics: the mean of the samples at a steady frame rate.
            string printed = ScreenTests.Printed(() => ui.DumpStats());
            int iAverageFps = int.Parse(System.Text.RegularExpressions.Regex.Match(printed, @"AverageFps/AverageFps (\d+)").Groups[1].Value);
            // At a steady rate the mean stays near one sample: with 50 fps, the check accepts 50
            // to 65.
            Assert.InRange(iAverageFps, iFirst, iFirst * 1.3);
        }

        [Fact]
        public void MinimapMirrorsForTeamOneAndRadarHides()
        {
            StartBattle();
            Rules.GameRules rules = Core.Game.Instance.Rules;
            // A new minimap element at (15, 0, 25) gets one marker in layer 0. The result of Run
            // is ignored, and GetChild then needs that marker to exist.
            UI.MiniMap.SimpleElement element = new GameObject("Element").AddComponent<UI.MiniMap.SimpleElement>();
            element.transform.position = new Vector3(15, 0, 25);
            Run(() => rules.m_miniMap.m_layers[0].childCount == 1);
            Transform marker = rules.m_miniMap.m_layers[0].GetChild(0);
            // For A's team 1 the marker sits at (70, -80). After SetTeam(0), the same point sits
            // at (20, -10).
            Assert.Equal(new Vector3(7 * 10, -8 * 10, 0), marker.localPosition);
            rules.m_miniMap.SetTeam(0);
            Assert.Equal(new Vector3(2 * 10, -1 * 10, 0), marker.localPosition);

            // B's view passes through a hide zone: off the radar inside, back on outside.
            LevelObjects.ItemView view = ((Core.ItemUserData)ItemOf(A, m_b).UserData).m_unityObject.GetComponent<LevelObjects.ItemView>();
            Collider body = view.gameObject.AddComponent<BoxCollider>();
            LevelObjects.EnamyRadarHideZone zone = new GameObject("Zone").AddComponent<LevelObjects.EnamyRadarHideZone>();
            // The hide zone gets the trigger messages with B's view's collider: inside the zone
            // the radar view is off, and after OnTriggerExit it is on again.
            Call(zone, "OnTriggerEnter", body);
            Assert.False(view.m_radarView.gameObject.activeSelf);
            Call(zone, "OnTriggerExit", body);
            Assert.True(view.m_radarView.gameObject.activeSelf);

            // The radar mark blinks: on for 0.5 s, off for 5 s.
            MeshRenderer mark = new GameObject("Radar").AddComponent<MeshRenderer>();
            mark.gameObject.AddComponent<LevelObjects.EnamyRadarView>();
            float fStart = Time.time;
            Run(() => !mark.enabled);
            // Each window allows 0.2 s of slack. The mark turns off about 0.5 s after the start
            // and turns on again 5 s after that, at about 5.5 s.
            Assert.InRange(Time.time - fStart, 0.5f, 0.7f);
            Run(() => mark.enabled);
            Assert.InRange(Time.time - fStart, 5.5f, 5.7f);
        }
    }
}
