// Stand-in for the reception server ("MMOReseption"): accounts in memory, login, game requests.
// Rules of this stand-in:
// - An account is found by its login, or by the device id when no login is given; an unknown one
//   is created when the client asks to, named "?<id>" (no name yet), with 1000 golds, 0 money and
//   the Sherman (vehicle 2) selected.
// - A wrong password answers WrongPassword, an unknown account without creation AccountNotFound.
// - A game request puts the player into the game server's one world ("Start") and sends
//   Rc2Cl_JoinGame with the game server's address.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;

namespace StandIn
{
    public class Account
    {
        public int Id;
        public string Login;
        public string Password;
        public string Name;
        public int Golds = 1000;
        public int Money;
        public int Xp;
        public int AccountType;
        public int ChatBannedMinutes;
        public int SelectedVehicle = 2;
        public DateTime Created = DateTime.UtcNow;
        public string Token;
        public Connection Connection;
        /// <summary>
        /// Owned vehicles by item id.
        /// </summary>
        public Dictionary<int, SItemInfo> Items = new Dictionary<int, SItemInfo>();
        public List<int> Friends = new List<int>();

        public bool IsOnline
        {
            get { return Connection != null; }
        }
    }

    public class Reception : App
    {
        private int m_iNextItemId = 1;

        public List<Account> Accounts { get; private set; }
        public const string LevelName = "Start";

        public Reception(Server server) : base(server, "MMOReseption")
        {
            Accounts = new List<Account>();
            Handlers[EType.Login] = c => new LoginHandler(c);
            Handlers[EType.GameRequest] = c => new GameRequestHandler(c);
        }

        public Account CreateAccount(string strLogin, string strPassword)
        {
            Account account = new Account { Id = Accounts.Count + 1, Login = strLogin, Password = strPassword };
            account.Name = "?" + account.Id;
            AddItem(account, account.SelectedVehicle);
            Accounts.Add(account);
            return account;
        }

        public Account Find(int iAccountId)
        {
            return Accounts.FirstOrDefault(a => a.Id == iAccountId);
        }

        public int AddItem(Account account, int iVehicleId)
        {
            int iItemId = m_iNextItemId++;
            account.Items[iItemId] = new SItemInfo { m_vehicleId = iVehicleId };
            return iItemId;
        }

        public override void OnDisconnect(Connection connection)
        {
            base.OnDisconnect(connection);
            if (connection.Account != null && connection.Account.Connection == connection)
            {
                connection.Account.Connection = null;
            }
        }

        private class LoginHandler : SvBaseOperationHandler<Login.Request, Login.Response, Connection>
        {
            public LoginHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Reception reception = (Reception)Peer.App;
                string strLogin = string.IsNullOrEmpty(Request.m_strLogin) ? Request.m_deviceId : Request.m_strLogin;
                Account account = reception.Accounts.FirstOrDefault(a => a.Login == strLogin);
                if (account == null)
                {
                    if (!Request.m_bCreateIfNotFund)
                    {
                        Response.m_eLoginType = ELoginType.AccountNotFound;
                        return EOpRet.SUCCESS;
                    }
                    account = reception.CreateAccount(strLogin, Request.m_strPassword);
                }
                else if ((account.Password ?? "") != (Request.m_strPassword ?? ""))
                {
                    Response.m_eLoginType = ELoginType.WrongPassword;
                    return EOpRet.SUCCESS;
                }

                account.Token = Guid.NewGuid().ToString("N");
                account.Connection = Peer;
                Peer.Account = account;

                Response.m_eLoginType = ELoginType.Success;
                Response.m_iAccontId = account.Id;
                Response.m_strConnectionToken = account.Token;
                Response.m_iMoney = account.Money;
                Response.m_iGolds = account.Golds;
                Response.m_strUserName = account.Name;
                Response.m_vehicles = new Hashtable();
                foreach (KeyValuePair<int, SItemInfo> item in account.Items)
                {
                    Response.m_vehicles[item.Key] = item.Value;
                }
                Response.m_friends = new Hashtable();
                Response.m_friendsStates = new Hashtable();
                foreach (int iFriendId in account.Friends)
                {
                    Account friend = reception.Find(iFriendId);
                    Response.m_friends[iFriendId] = friend.Name;
                    Response.m_friendsStates[iFriendId] = friend.IsOnline ? 1 : 0;
                }
                Response.m_xp = account.Xp;
                Response.m_iAccountType = account.AccountType;
                Response.m_iChatBannedMinutesTime = account.ChatBannedMinutes;
                Response.m_iSelectedVechicleId = account.SelectedVehicle;
                Response.m_iAccontCreateSecondsTime = (int)(DateTime.UtcNow - account.Created).TotalSeconds;
                return EOpRet.SUCCESS;
            }
        }

        private class GameRequestHandler : SvBaseOperationHandler<GameRequest.Request, GameRequest.Response, Connection>
        {
            public GameRequestHandler(Connection peer) : base(peer) { }

            public override void OnEnd()
            {
                Account account = Peer.Account;
                if (account == null)
                {
                    return;
                }
                account.SelectedVehicle = Request.m_iVehicleId;
                string strGameToken = Guid.NewGuid().ToString("N");
                GameApp game = Peer.App.Server.Game;
                game.AddPlayer(account, Request.m_iVehicleId, strGameToken);
                Peer.SendEvent(new Rc2Cl_JoinGame(game.Address, strGameToken, LevelName));
            }
        }
    }
}
