/*
 * Runs the whole client start against the StandIn server. Host.Start launches the client, and the
 * tests wait with RunUntil for the select-character screen, the world avatar, a connection state
 * or a connection result. They then compare what Rc.Instance, NetGame and Core.Game.Instance hold
 * with the server's account records. Dispose stops the host and clears the static login and
 * password that one test sets, so later tests do not reuse them.
 */
using System;
using Xunit;
using UnityEngine;
using MMO.Client.Unity.Reseption;
using Example;

// The engine stand-in and the game's singletons are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// S1, R1, R12, G1, G2: the start as the example runs it, against the server stand-in.
    /// </summary>
    public class StartTests : IDisposable
    {
        public void Dispose()
        {
            Host.Stop();
            MMO.Client.Unity.GameStates.Connected.s_strClientLogin = null;
            MMO.Client.Unity.GameStates.Connected.s_strClientPassword = null;
        }

        [Fact]
        public void StartLogsInAndShowsSelectCharacter()
        {
            Host.Start();
            Assert.True(Host.RunUntil(() => Host.Find<UI.SelectCharacterScreen>() != null));

            // The server-side record for the client's account id; the token, golds and name the
            // client got must match it.
            StandIn.Account account = Host.Server.Reception.Accounts.Find(a => a.Id == Rc.Instance.AccountId);
            Assert.Equal(account.Token, Rc.Instance.Token);
            Assert.Equal(account.Golds, Rc.Instance.Golds);
            Assert.Equal(account.Name, Rc.Instance.UserName);
            Assert.Equal(2, Rc.Instance.SelectedVechicleId);
            // A new account owns vehicle 2 as its first item, and that vehicle is selected.
            Assert.Equal(2, Rc.Instance.Items[0].vehicle_id.Value);
            Assert.Equal("SelectCharacter", Application.loadedLevelName);

            // A warning in play is logged; the game's log handler throws nothing.
            System.IO.TextWriter errors = Console.Error;
            System.IO.StringWriter printed = new System.IO.StringWriter();
            Console.SetError(printed);
            Debug.LogWarning("warning");
            Console.SetError(errors);
            Assert.DoesNotContain("threw", printed.ToString());
        }

        [Fact]
        public void StartJoinsABattleAndEntersTheWorld()
        {
            Host.Start();
            Assert.True(Host.RunUntil(() => Host.Find<UI.SelectCharacterScreen>() != null));
            // Pressing start outside a group joins a battle.
            Host.Find<UI.SelectCharacterScreen>().OnPressStartBtn();

            // Both NetGame.Instance and its Avatar must exist before the world is checked.
            Assert.True(Host.RunUntil(() => MMO.Client.Unity.NetGame.Instance != null && MMO.Client.Unity.NetGame.Instance.Avatar != null));
            MMO.Client.Unity.NetGame game = MMO.Client.Unity.NetGame.Instance;
            Assert.Equal(StandIn.Reception.LevelName, Application.loadedLevelName);
            Assert.Equal(StandIn.Reception.LevelName, game.WorldData.Name);
            Assert.Equal("avatar" + Rc.Instance.AccountId, game.Avatar.Id);
            Assert.Equal(10f, game.Avatar.Position.x);
            Assert.True(Host.RunUntil(() => Core.Game.Instance.Rules.LocalPlayer != null));
            // Same instance, not just equal: the rules' local player wraps the avatar NetGame
            // holds.
            Assert.Same(game.Avatar, Core.Game.Instance.Rules.LocalPlayer.Item);

            // A wrong token is refused: the client's fault path runs and nothing changes.
            MMO.Common.EOpRet? ret = null;
            // The callback stores the result. Because ret is nullable, null means no answer yet.
            MMO.Client.Unity.Operations.EnterToWorld.SendRequest(game, Rc.Instance.AccountId, "wrong", (handler, result) => ret = result);
            Assert.True(Host.RunUntil(() => ret != null));
            Assert.Equal(MMO.Common.EOpRet.FAULED, ret.Value);
            Assert.Equal("avatar" + Rc.Instance.AccountId, game.Avatar.Id);
            Assert.Equal(StandIn.Reception.LevelName, game.WorldData.Name);
        }
    
        [Fact]
        public void WrongPasswordCachesNothing()
        {
            Host.Start();
            // The account exists with another password. The static login is set after Host.Start
            // but before any frame runs, so the client logs in with it.
            Host.Server.Reception.CreateAccount("bob", "secret");
            MMO.Client.Unity.GameStates.Connected.s_strClientLogin = "bob";
            MMO.Client.Unity.GameStates.Connected.s_strClientPassword = "wrong";
            Assert.True(Host.RunUntil(() => Rc.Instance != null && Rc.Instance.ConnectState == ERcConnectState.CONNECT));
            // Once connected, one more second gives the login answer time to arrive.
            Host.Run(1);

            Assert.Null(Rc.Instance.Token);
            // No token, an account id of 0 and no scene change show that nothing from the refused
            // login was kept.
            Assert.Equal(0, Rc.Instance.AccountId);
            Assert.NotEqual("SelectCharacter", Application.loadedLevelName);
        }

        [Fact]
        public void UnreachableReceptionSendsNoLogin()
        {
            Host.Start();
            // The account count is taken first, to show below that no account was created.
            int iAccounts = Host.Server.Reception.Accounts.Count;
            string strHeard = null;
            // The log handler is attached before the address changes, so the disconnect message is
            // not missed.
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (message.StartsWith("Reception disconnected"))
                    strHeard = message;
            };
            // MMO_RECEPTION is changed before any frame runs, pointing the reception at loopback
            // port 1.
            Environment.SetEnvironmentVariable("MMO_RECEPTION", "127.0.0.1:1");

            Assert.True(Host.RunUntil(() => strHeard != null));
            Assert.Equal(ERcConnectState.DISCONNECT, Rc.Instance.ConnectState);
            Assert.Equal(iAccounts, Host.Server.Reception.Accounts.Count);
        }

        [Fact]
        public void UnreachableGameServerEndsDisconnected()
        {
            Host.Start();
            bool? connected = null;
            Core.Game.Instance.OnConnectingResult += result => connected = result;
            // Init starts a connection to loopback port 1; OnConnectingResult reports false and
            // the state ends Disconnected.
            Core.Game.Instance.Init(new Core.GameSettings { ServerAddress = "127.0.0.1:1" });

            Assert.True(Host.RunUntil(() => connected != null));
            Assert.False(connected.Value);
            Assert.Equal(MMO.Client.Unity.GameStates.GameState.Disconnected, Core.Game.Instance.State);

            // A game server that accepts and never answers: the timeout ends the same way.
            System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            silent.Start();
            connected = null;
            Core.Game.Instance.Init(new Core.GameSettings { ServerAddress = "127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port });
            // The wait is raised to 16 so the client's own timeout can end the attempt.
            Assert.True(Host.RunUntil(() => connected != null, 16));
            silent.Stop();
            Assert.False(connected.Value);
            Assert.Equal(MMO.Client.Unity.GameStates.GameState.Disconnected, Core.Game.Instance.State);
        }
    }
}
