// Stand-in for the game server ("MMO"): one world that the reception puts players into.
// Rules of this stand-in:
// - A player enters with the account id and login token the reception knows; anything else is
//   refused (an empty item id).
// - Teams alternate 0, 1, 0, ... in the order players are added; each avatar's item id is
//   "avatar<account id>"; the world spans (0,0,0)-(100,0,100) in tiles of 10, and team t spawns
//   at (10 + 80 t, 0, 50).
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
    /// <summary>
    /// A player of the world: what the reception handed over, and the avatar once entered.
    /// </summary>
    public class Player
    {
        public Rc2Sv_AddPlayer Data;
        public Connection Connection;
        public string ItemId;
        public float X, Y, Z;
        public int Revision;
        public Hashtable Properties = new Hashtable();

        public bool Entered
        {
            get { return Connection != null; }
        }
    }

    public class GameApp : App
    {
        public List<Player> Players { get; private set; }

        public GameApp(Server server) : base(server, "MMO")
        {
            Players = new List<Player>();
            Handlers[EType.EnterToWorld] = c => new EnterToWorldHandler(c);
        }

        /// <summary>
        /// The reception's hand-over: the vehicle's stats with the item's upgrades applied.
        /// </summary>
        public void AddPlayer(Account account, int iVehicleId, string strGameToken)
        {
            StaticData.vehicle record = StaticDb.Instance.vehicle[iVehicleId];
            StaticData.vehicle stats = StaticDb.InstantiateVehicleRecord;
            stats.hardness.Value = record.hardness.Value;
            stats.attackspeed.Value = record.attackspeed.Value;
            stats.speed.Value = record.speed.Value;
            stats.damage.Value = record.damage.Value;
            SItemInfo info = account.Items.Values.FirstOrDefault(i => i.m_vehicleId == iVehicleId);
            if (info != null)
            {
                UpgradesInfo.ApplyUpgradeTower(stats, info.m_upgradeTower);
                UpgradesInfo.ApplyUpgradeGun(stats, info.m_upgradeGun);
                UpgradesInfo.ApplyUpgradeArmor(stats, info.m_upgradeArmor);
                UpgradesInfo.ApplyUpgradeTrack(stats, info.m_upgradeTrack);
                UpgradesInfo.ApplyUpgradeEngine(stats, info.m_upgradeEngine);
            }

            Players.RemoveAll(p => p.Data.m_accountId == account.Id);
            Players.Add(new Player
            {
                Data = new Rc2Sv_AddPlayer(account.Id, account.Token, iVehicleId, account.Name, strGameToken, account.Xp,
                    Players.Count % 2, stats.hardness.Value, stats.attackspeed.Value, stats.speed.Value, stats.damage.Value),
            });
        }

        public override void OnDisconnect(Connection connection)
        {
            base.OnDisconnect(connection);
            Players.RemoveAll(p => p.Connection == connection);
        }

        private class EnterToWorldHandler : SvBaseOperationHandler<EnterToWorld.Request, EnterToWorld.Response, Connection>
        {
            public EnterToWorldHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                GameApp game = (GameApp)Peer.App;
                Player player = game.Players.FirstOrDefault(p => p.Data.m_accountId == Request.m_iAccountId && p.Data.m_token == Request.m_strToken);
                if (player == null)
                {
                    Response.m_itemId = "";
                    return EOpRet.FAULED;
                }

                player.Connection = Peer;
                player.ItemId = "avatar" + player.Data.m_accountId;
                player.X = 10 + 80 * player.Data.m_teamId;
                player.Z = 50;
                Peer.Player = player;
                Console.WriteLine("Game server: " + player.ItemId + " (" + player.Data.m_name + ") entered the world " + Reception.LevelName);

                Response.m_itemId = player.ItemId;
                Response.m_fPositionX = player.X;
                Response.m_fPositionY = player.Y;
                Response.m_fPositionZ = player.Z;
                Response.m_strWorldName = Reception.LevelName;
                Response.m_fBottomRightX = 100;
                Response.m_fBottomRightZ = 100;
                Response.m_fTileDimensionsX = 10;
                Response.m_fTileDimensionsZ = 10;
                return EOpRet.SUCCESS;
            }
        }
    }
}
