// Stand-in for the reception server ("MMOReseption"): accounts in memory, login, game requests,
// the shop, the store check, rewarded ads, names, upgrades and sales (chat, friends and squad are
// in ReceptionSocial.cs). Rules of this stand-in:
// - An account is found by its login, or by the device id when no login is given; an unknown one
//   is created when the client asks to, named "?<id>" (no name yet), with 1000 golds, 0 money and
//   the Sherman (vehicle 2) selected.
// - A wrong password answers WrongPassword, an unknown account without creation AccountNotFound.
// - A game request puts the player into the game server's one world ("Start") and sends
//   Rc2Cl_JoinGame with the game server's address.
// - Vehicles: the price is StaticDb's; a soft price (is_hard_price 0) is paid in golds, a hard
//   price in money; a vehicle already owned, unknown, or too dear is refused. The sale token of the
//   account's current sale halves the price of the sale's vehicle.
// - The store: every store order (a purchase with an order id) is checked with the store, and the
//   store stand-in answers unpaid, so it is refused and grants nothing.
// - Golds for money (Cl2Sv_BuyGolds without an order): the token must be
//   String.Hash(account token + count); 1 money buys 10 golds, the money charged is the count / 10
//   rounded up; a count of 0 or less, a wrong token or too little money is refused.
// - Rewarded ads: a started token may be finished once and gives 50 golds.
// - Names (TryChangeName): 3 to 16 characters, else error 1; a name another account has, error 2.
// - Upgrades: one at a time per account, levels 1 to 5. A start pays UpgradesInfo.CalcStartPrice
//   golds for the next level and runs UpgradesInfo.CalcTimeSeconds. Start error codes: 1 too few
//   golds, 2 an upgrade is running (a status check then answers it), 3 nothing running (status
//   check) or the top level. A finish is free once the time is over, else costs
//   UpgradesInfo.CalcEndPrice money when money is used; end codes: 1 too little money, 2 not over
//   yet, 3 no such upgrade. A finished upgrade is stored and sent as Rc2Cl_ChangeItemUpgrade.
// - Sales: at login, an account at least 24 h old (the starter pack is over) is offered its
//   cheapest shown vehicle that it lacks, at half price, by Rc2Cl_StartSale with a new token.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using StaticData.Upgrades;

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
        public DateTime ChatBannedUntil;
        public int SelectedVehicle = 2;
        public DateTime Created = DateTime.UtcNow;
        public DateTime LastSeen = DateTime.UtcNow;
        public string Token;
        public Connection Connection;
        /// <summary>
        /// Owned vehicles by item id.
        /// </summary>
        public Dictionary<int, SItemInfo> Items = new Dictionary<int, SItemInfo>();
        public List<int> Friends = new List<int>();
        public HashSet<int> FriendRequestsFrom = new HashSet<int>();
        public HashSet<int> GroupInvitesFrom = new HashSet<int>();
        public HashSet<int> ClosedChannels = new HashSet<int>();
        public HashSet<string> AdTokens = new HashSet<string>();
        public string SaleToken;
        public int SaleVehicle;
        public Upgrade Upgrade;
        public List<Account> Group;

        public bool IsOnline
        {
            get { return Connection != null; }
        }

        public int ChatBannedMinutes
        {
            get { return Math.Max(0, (int)Math.Ceiling((ChatBannedUntil - DateTime.UtcNow).TotalMinutes)); }
        }
    }

    /// <summary>
    /// The account's running upgrade.
    /// </summary>
    public class Upgrade
    {
        public int ItemId;
        public EUpgradeType Type;
        public int Level;
        public DateTime End;
    }

    public partial class Reception : App
    {
        public const int GoldsPerMoney = 10;
        public const int AdsGolds = 50;
        public const int MaxUpgradeLevel = 5;
        private int m_iNextItemId = 1;

        public List<Account> Accounts { get; private set; }
        public const string LevelName = "Start";

        public Reception(Server server) : base(server, "MMOReseption")
        {
            Accounts = new List<Account>();
            Handlers[EType.Login] = c => new LoginHandler(c);
            Handlers[EType.GameRequest] = c => new GameRequestHandler(c);
            Handlers[EType.TryBuyVehicle] = c => new TryBuyVehicleHandler(c);
            Handlers[EType.Cl2Sv_BuyGolds] = c => new BuyGoldsHandler(c);
            Handlers[EType.Cl2Rc_StartRevardedAds] = c => new StartAdsHandler(c);
            Handlers[EType.Cl2Rc_FinishRevardedAds] = c => new FinishAdsHandler(c);
            Handlers[EType.Cl2Rc_TryChangeName] = c => new ChangeNameHandler(c);
            Handlers[EType.Cl2Rc_TryStartUpgrade] = c => new StartUpgradeHandler(c);
            Handlers[EType.Cl2Rc_TryEndUpgrade] = c => new EndUpgradeHandler(c);
            RegisterSocial();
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

        /// <summary>
        /// The store's answer on an order: the store stand-in has no payments, so none is paid.
        /// </summary>
        public static bool IsPaidInStore(string strOrder, string strSignature)
        {
            Console.WriteLine("Reception: store order " + strOrder + " is not paid");
            return false;
        }

        public override void OnDisconnect(Connection connection)
        {
            base.OnDisconnect(connection);
            Account account = connection.Account;
            if (account != null && account.Connection == connection)
            {
                account.Connection = null;
                account.LastSeen = DateTime.UtcNow;
                LeaveGroup(account);
                SendFriendState(account);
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

            public override void OnEnd()
            {
                Account account = Peer.Account;
                if (Response.m_eLoginType != ELoginType.Success)
                {
                    return;
                }
                Reception reception = (Reception)Peer.App;
                reception.SendFriendState(account);

                StaticData.vehicle sale = StaticDb.Instance.vehicle.Values
                    .Where(v => v.show_in_game.Value == 1 && account.Items.Values.All(i => i.m_vehicleId != v.id.Value))
                    .OrderBy(v => v.price.Value).FirstOrDefault();
                if (DateTime.UtcNow - account.Created >= TimeSpan.FromHours(24) && sale != null)
                {
                    account.SaleToken = Guid.NewGuid().ToString("N");
                    account.SaleVehicle = sale.id.Value;
                    Peer.SendEvent(new Rc2Cl_StartSale(account.SaleToken, account.SaleVehicle));
                }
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

        private class TryBuyVehicleHandler : SvBaseOperationHandler<TryBuyVehicle.Request, TryBuyVehicle.Response, Connection>
        {
            public TryBuyVehicleHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Account account = Peer.Account;
                StaticData.vehicle record;
                if (account == null || !StaticDb.Instance.vehicle.TryGetValue(Request.m_iVehicleId, out record)
                    || account.Items.Values.Any(i => i.m_vehicleId == Request.m_iVehicleId)
                    || (!string.IsNullOrEmpty(Request.m_strOrder) && !IsPaidInStore(Request.m_strOrder, Request.m_strTransaction)))
                {
                    return EOpRet.SUCCESS;
                }

                int iPrice = record.price.Value;
                if (!string.IsNullOrEmpty(Request.m_strSaleToken) && Request.m_strSaleToken == account.SaleToken && Request.m_iVehicleId == account.SaleVehicle)
                {
                    iPrice /= 2;
                }
                bool bHard = record.is_hard_price.Value == 1;
                if (iPrice > (bHard ? account.Money : account.Golds))
                {
                    return EOpRet.SUCCESS;
                }
                if (bHard)
                {
                    account.Money -= iPrice;
                }
                else
                {
                    account.Golds -= iPrice;
                }

                Response.m_bSuccess = true;
                Response.m_iItemId = ((Reception)Peer.App).AddItem(account, Request.m_iVehicleId);
                Response.m_iVehicleId = Request.m_iVehicleId;
                Response.m_iGolds = account.Golds;
                Response.m_iMoney = account.Money;
                return EOpRet.SUCCESS;
            }
        }

        private class BuyGoldsHandler : SvBaseOperationHandler<Cl2Sv_BuyGolds.Request, Cl2Sv_BuyGolds.Response, Connection>
        {
            public BuyGoldsHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Account account = Peer.Account;
                if (account == null)
                {
                    return EOpRet.SUCCESS;
                }
                Response.m_iGolds = account.Golds;
                Response.m_iMoney = account.Money;
                if (!string.IsNullOrEmpty(Request.m_strOrder))
                {
                    // The count of a store order is the store's to tell; unpaid, so nothing.
                    IsPaidInStore(Request.m_strOrder, Request.m_strTransaction);
                    return EOpRet.SUCCESS;
                }

                int iCost = (Request.m_iGolds + GoldsPerMoney - 1) / GoldsPerMoney;
                if (Request.m_iGolds <= 0 || Request.m_strToken != MMO.Common.Utils.String.Hash(account.Token + Request.m_iGolds) || iCost > account.Money)
                {
                    return EOpRet.SUCCESS;
                }
                account.Money -= iCost;
                account.Golds += Request.m_iGolds;
                Response.m_bSuccess = true;
                Response.m_iGolds = account.Golds;
                Response.m_iMoney = account.Money;
                return EOpRet.SUCCESS;
            }
        }

        private class StartAdsHandler : SvBaseOperationHandler<Cl2Rc_StartRevardedAds.Request, Cl2Rc_StartRevardedAds.Response, Connection>
        {
            public StartAdsHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Response.m_token = Request.m_token ?? "";
                if (Peer.Account != null && !string.IsNullOrEmpty(Request.m_token))
                {
                    Peer.Account.AdTokens.Add(Request.m_token);
                    Response.m_bSuccess = true;
                }
                return EOpRet.SUCCESS;
            }
        }

        private class FinishAdsHandler : SvBaseOperationHandler<Cl2Rc_FinishRevardedAds.Request, Cl2Rc_FinishRevardedAds.Response, Connection>
        {
            public FinishAdsHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Account account = Peer.Account;
                if (account != null && Request.m_token != null && account.AdTokens.Remove(Request.m_token))
                {
                    account.Golds += AdsGolds;
                    Response.m_bSuccess = true;
                }
                Response.m_iGolds = account != null ? account.Golds : 0;
                return EOpRet.SUCCESS;
            }
        }

        private class ChangeNameHandler : SvBaseOperationHandler<Cl2Rc_TryChangeName.Request, Cl2Rc_TryChangeName.Response, Connection>
        {
            public ChangeNameHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                string strName = Request.m_name ?? "";
                if (Peer.Account == null || strName.Length < 3 || strName.Length > 16)
                {
                    Response.m_iErrorCode = 1;
                }
                else if (((Reception)Peer.App).Accounts.Any(a => a != Peer.Account && a.Name == strName))
                {
                    Response.m_iErrorCode = 2;
                }
                else
                {
                    Peer.Account.Name = strName;
                }
                return EOpRet.SUCCESS;
            }
        }

        /// <summary>
        /// The item's level field that an upgrade type raises (damage the gun, health the tower,
        /// speed the track).
        /// </summary>
        public static int GetLevel(SItemInfo info, EUpgradeType eType)
        {
            switch (eType)
            {
                case EUpgradeType.Health: return info.m_upgradeTower;
                case EUpgradeType.Damage: return info.m_upgradeGun;
                case EUpgradeType.Armor: return info.m_upgradeArmor;
                case EUpgradeType.Engine: return info.m_upgradeEngine;
                default: return info.m_upgradeTrack;
            }
        }

        private static void SetLevel(SItemInfo info, EUpgradeType eType, int iLevel)
        {
            switch (eType)
            {
                case EUpgradeType.Health: info.m_upgradeTower = (sbyte)iLevel; break;
                case EUpgradeType.Damage: info.m_upgradeGun = (sbyte)iLevel; break;
                case EUpgradeType.Armor: info.m_upgradeArmor = (sbyte)iLevel; break;
                case EUpgradeType.Engine: info.m_upgradeEngine = (sbyte)iLevel; break;
                default: info.m_upgradeTrack = (sbyte)iLevel; break;
            }
        }

        private class StartUpgradeHandler : SvBaseOperationHandler<Cl2Rc_TryStartUpgrade.Request, Cl2Rc_TryStartUpgrade.Response, Connection>
        {
            public StartUpgradeHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Account account = Peer.Account;
                Response.m_golds = account.Golds;
                Upgrade upgrade = account.Upgrade;
                if (upgrade != null)
                {
                    Response.m_iErrorCode = 2;
                    Answer(upgrade, account.Items[upgrade.ItemId].m_vehicleId);
                    return EOpRet.SUCCESS;
                }

                KeyValuePair<int, SItemInfo> item = account.Items.FirstOrDefault(i => i.Value.m_vehicleId == Request.m_vehicleId);
                EUpgradeType eType = (EUpgradeType)Request.m_upgrateType;
                int iLevel = item.Value == null ? 0 : GetLevel(item.Value, eType) + 1;
                if (Request.m_checkStatusOnly || item.Value == null || iLevel > MaxUpgradeLevel)
                {
                    Response.m_iErrorCode = 3;
                    return EOpRet.SUCCESS;
                }
                int iPrice = UpgradesInfo.CalcStartPrice(iLevel, Request.m_vehicleId);
                if (iPrice > account.Golds)
                {
                    Response.m_iErrorCode = 1;
                    return EOpRet.SUCCESS;
                }

                account.Golds -= iPrice;
                account.Upgrade = new Upgrade
                {
                    ItemId = item.Key,
                    Type = eType,
                    Level = iLevel,
                    End = DateTime.UtcNow.AddSeconds(UpgradesInfo.CalcTimeSeconds(iLevel, Request.m_vehicleId)),
                };
                Response.m_golds = account.Golds;
                Answer(account.Upgrade, Request.m_vehicleId);
                return EOpRet.SUCCESS;
            }

            private void Answer(Upgrade upgrade, int iVehicleId)
            {
                Response.m_itemId = upgrade.ItemId;
                Response.m_upgradeType = (byte)upgrade.Type;
                Response.m_upgradeLevel = upgrade.Level;
                Response.m_upgradeTimeSec = Math.Max(0, (int)Math.Ceiling((upgrade.End - DateTime.UtcNow).TotalSeconds));
            }
        }

        private class EndUpgradeHandler : SvBaseOperationHandler<Cl2Rc_TryEndUpgrade.Request, Cl2Rc_TryEndUpgrade.Response, Connection>
        {
            public EndUpgradeHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Account account = Peer.Account;
                Upgrade upgrade = account.Upgrade;
                Response.m_money = account.Money;
                if (upgrade == null || upgrade.ItemId != Request.m_itemId || upgrade.Type != (EUpgradeType)Request.m_upgrateType)
                {
                    Response.m_retCode = 3;
                    return EOpRet.SUCCESS;
                }
                SItemInfo info = account.Items[upgrade.ItemId];
                if (DateTime.UtcNow < upgrade.End)
                {
                    if (!Request.m_useMoney)
                    {
                        Response.m_retCode = 2;
                        return EOpRet.SUCCESS;
                    }
                    int iPrice = UpgradesInfo.CalcEndPrice(upgrade.Level, info.m_vehicleId);
                    if (iPrice > account.Money)
                    {
                        Response.m_retCode = 1;
                        return EOpRet.SUCCESS;
                    }
                    account.Money -= iPrice;
                }

                SetLevel(info, upgrade.Type, upgrade.Level);
                account.Upgrade = null;
                Response.m_money = account.Money;
                return EOpRet.SUCCESS;
            }

            public override void OnEnd()
            {
                if (Response.m_retCode == 0)
                {
                    SItemInfo info = Peer.Account.Items[Request.m_itemId];
                    Peer.SendEvent(new Rc2Cl_ChangeItemUpgrade(info.m_vehicleId, (byte)info.m_upgradeTower, (byte)info.m_upgradeGun,
                        (byte)info.m_upgradeArmor, (byte)info.m_upgradeEngine, (byte)info.m_upgradeTrack));
                }
            }
        }
    }
}
