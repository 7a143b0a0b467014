// Stand-in for the game server ("MMO"): one world that the reception puts players into; the
// world's rules are in GameWorld.cs. Rules of this stand-in:
// - A player enters with the account id and login token the reception knows; anything else is
//   refused (an empty item id).
// - Teams alternate 0, 1, 0, ... in the order players are added; each avatar's item id is
//   "avatar<account id>"; the world spans (0,0,0)-(100,0,100) in tiles of 10, and team t spawns
//   at (10 + 80 t, 0, 50).
// - Operations on an item that is not the caller's own avatar (or bullet) fail (m_bSuccess false);
//   GetProperties answers for any avatar of the world and sends its ItemProperties after the
//   answer; a cheat report is logged and answered as correct.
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
        public EItemStates State;
        public Dictionary<int, int> Ammo = new Dictionary<int, int>();
        public Dictionary<int, DateTime> LastAttack = new Dictionary<int, DateTime>();

        public int Kills
        {
            get { return Properties["kills"] as int? ?? 0; }
        }

        public int Deaths
        {
            get { return Properties["deads"] as int? ?? 0; }
        }

        public bool Entered
        {
            get { return Connection != null; }
        }
    }

    public class GameApp : App
    {
        public List<Player> Players { get; private set; }
        public GameWorld World { get; private set; }
        /// <summary>
        /// Cheat reports as "item id:cheat type", in arrival order.
        /// </summary>
        public List<string> CheatReports { get; private set; }

        public GameApp(Server server) : base(server, "MMO")
        {
            Players = new List<Player>();
            World = new GameWorld(this);
            CheatReports = new List<string>();
            Handlers[EType.EnterToWorld] = c => new EnterToWorldHandler(c);
            Handlers[EType.Move] = c => new MoveHandler(c);
            Handlers[EType.LookToPoint] = c => new LookToPointHandler(c);
            Handlers[EType.TryAttack] = c => new TryAttackHandler(c);
            Handlers[EType.CreateExplosion] = c => new CreateExplosionHandler(c);
            Handlers[EType.GetProperties] = c => new GetPropertiesHandler(c);
            Handlers[EType.TryPickUp] = c => new TryPickUpHandler(c);
            Handlers[EType.Cl2Sv_CheatsDetected] = c => new CheatsDetectedHandler(c);
        }

        /// <summary>
        /// The player whose avatar the item is, when the connection is that player's.
        /// </summary>
        private static Player Own(Connection connection, string strItemId)
        {
            Player player = connection.Player;
            return player != null && player.ItemId == strItemId ? player : null;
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
            Player player = connection.Player;
            if (player != null && Players.Remove(player))
            {
                World.Leave(player);
            }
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
                game.World.Spawn(player);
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

            public override void OnEnd()
            {
                if (Peer.Player != null)
                {
                    ((GameApp)Peer.App).World.Enter(Peer.Player);
                }
            }
        }

        private class MoveHandler : SvBaseOperationHandler<Move.Request, Move.Response, Connection>
        {
            public MoveHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Player player = Own(Peer, Request.m_itemId);
                Response.m_bSuccess = player != null;
                if (player != null)
                {
                    ((GameApp)Peer.App).World.Move(player, Request.m_fTargetPosX, Request.m_fTargetPosZ, Request.m_fControllAxisX, Request.m_fControllAxisY, Request.m_bMove);
                }
                return Response.m_bSuccess ? EOpRet.SUCCESS : EOpRet.FAULED;
            }
        }

        private class LookToPointHandler : SvBaseOperationHandler<LookToPoint.Request, LookToPoint.Response, Connection>
        {
            public LookToPointHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Player player = Own(Peer, Request.m_itemId);
                Response.m_bSuccess = player != null;
                if (player != null)
                {
                    ((GameApp)Peer.App).World.LookTo(player, Request.m_fTargetPosX, Request.m_fTargetPosY, Request.m_fTargetPosZ);
                }
                return Response.m_bSuccess ? EOpRet.SUCCESS : EOpRet.FAULED;
            }
        }

        private class TryAttackHandler : SvBaseOperationHandler<TryAttack.Request, TryAttack.Response, Connection>
        {
            public TryAttackHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Player player = Own(Peer, Request.m_itemId);
                Response.m_bSuccess = player != null && ((GameApp)Peer.App).World.TryAttack(player, Request.m_iWeaponId,
                    new[] { Request.m_fSpawnPosX, Request.m_fSpawnPosY, Request.m_fSpawnPosZ });
                // The client reads the refusal from m_bSuccess.
                return EOpRet.SUCCESS;
            }
        }

        private class CreateExplosionHandler : SvBaseOperationHandler<CreateExplosion.Request, CreateExplosion.Response, Connection>
        {
            public CreateExplosionHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Player player = Own(Peer, Request.m_itemId);
                Response.m_itemId = Request.m_bulletItemId;
                Response.m_bSuccess = player != null && ((GameApp)Peer.App).World.Explode(player, Request.m_bulletItemId, Request.m_fPosX, Request.m_fPosZ);
                // The client reads the refusal from m_bSuccess.
                return EOpRet.SUCCESS;
            }
        }

        private class GetPropertiesHandler : SvBaseOperationHandler<GetProperties.Request, GetProperties.Response, Connection>
        {
            private Player m_player;

            public GetPropertiesHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                m_player = ((GameApp)Peer.App).Players.FirstOrDefault(p => p.Entered && p.ItemId == Request.m_itemId);
                Response.m_bSuccess = m_player != null;
                return Response.m_bSuccess ? EOpRet.SUCCESS : EOpRet.FAULED;
            }

            public override void OnEnd()
            {
                if (m_player != null)
                {
                    Peer.SendEvent(new ItemProperties((byte)EItemType.Avatar, m_player.ItemId, m_player.Revision, new Hashtable(m_player.Properties)));
                }
            }
        }

        private class TryPickUpHandler : SvBaseOperationHandler<TryPickUp.Request, TryPickUp.Response, Connection>
        {
            public TryPickUpHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Player player = Own(Peer, Request.m_itemId);
                Response.m_bSuccess = player != null && ((GameApp)Peer.App).World.TryPickUp(player, Request.m_iSceneObjectId);
                // The client reads the refusal from m_bSuccess.
                return EOpRet.SUCCESS;
            }
        }

        private class CheatsDetectedHandler : SvBaseOperationHandler<Cl2Sv_CheatsDetected.Request, Cl2Sv_CheatsDetected.Response, Connection>
        {
            public CheatsDetectedHandler(Connection peer) : base(peer) { }

            public override EOpRet OnStart()
            {
                Console.WriteLine("Game server: cheat " + (ECheatType)Request.m_cheatType + " by " + Request.m_itemId + " at (" + Request.m_fPosX + ", " + Request.m_fPosZ + ")");
                ((GameApp)Peer.App).CheatReports.Add(Request.m_itemId + ":" + (ECheatType)Request.m_cheatType);
                Response.m_bIsCorrect = true;
                return EOpRet.SUCCESS;
            }
        }
    }
}
