// Stand-in for the game server's world ("MMO"): the players that entered, their bullets, the
// level's scene objects, kills, and the end of the round. Rules of this stand-in:
// - Every entered player sees every avatar and bullet (interest area 0): a newcomer is subscribed
//   to the avatars already in, they to it; a leaving player is unsubscribed from the others. The
//   first player to enter an empty world starts a fresh round (scene objects reset, clock at 0).
// - Avatar properties: "name", "team", "kills", "deads", "$weapon" (1 at start), "$altweapon" (-1:
//   none), "attackspeed" (1000 per mille: the weapon's own cooldown). Each change bumps the
//   revision and goes to every entered player as ItemPropertiesChanged.
// - An attack succeeds when the weapon is the avatar's "$weapon" or "$altweapon", the avatar is
//   alive, the weapon's cooldown (x attackspeed / 1000, real seconds) has passed since its last
//   attack, and a volley is left (bullets_count 0: unlimited; a weapon got anew is full). A bullet
//   with an explosion radius flies: item "bullet<n>" with replication {"bulletid", "caster"},
//   destroyed after its life time; the others (self effects) put their interactor on the caster
//   for InteractorSeconds.
// - An explosion of a live bullet destroys it and kills every enemy avatar within its radius, and
//   takes 1 hp from an enemy Destroyable within it (death event 0 at 0 hp).
// - A kill: the target dies (state Death), kills/deads change, the CTF rules object (id 1) sends
//   event 0 {"killer", "target"} with the players' names; the target respawns at its team's spawn
//   after the CTF spawnDelay.
// - The round ends when a team reaches KillsToWin kills, or after RoundSeconds (more kills wins,
//   -1 on a tie): GameEnd to every entered player, over every player handed over by the reception
//   (kills, deaths; golds 10 a kill + 50 for the winners; xp 20 a kill + 10). A player entering
//   gets the batch replication (id -1) of the scene objects and the CTF timer {"timer": seconds
//   left} as event 1; while the round runs, every entered player gets that timer once a second.
// - The level: 1 CTF rules {spawnDelay 3}, 2 BonusGenerator (bonus 3: alt_add_speed), 3
//   BonusGenerator (fixed bonus 0: au_add_hp), 4 Destroyable of team 0 at (50, 0, 50) with 2 hp. A pick-up succeeds while the
//   generator has its bonus: it is emptied (replicated) and the bonus's weapon becomes the
//   picker's "$altweapon" or "$weapon" (by is_alt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MMO.Common;
using MMO.Common.NetData;
using StaticData.Bonuses;

namespace StandIn
{
    /// <summary>
    /// A bullet in flight: its caster and its record.
    /// </summary>
    public class BulletItem
    {
        public string Id;
        public Player Caster;
        public StaticData.bullet Record;
    }

    public class GameWorld
    {
        public const int KillsToWin = 10;
        public const float InteractorSeconds = 1;
        public float RoundSeconds = 600;

        private readonly GameApp m_app;
        private readonly Dictionary<string, BulletItem> m_bullets = new Dictionary<string, BulletItem>();
        private int m_iNextId;
        private DateTime m_roundStart;
        private Timer m_roundTimer;
        private bool m_bEnded;

        /// <summary>
        /// The level's scene objects: properties by UniqueId.
        /// </summary>
        public Dictionary<int, Hashtable> Objects { get; private set; }

        public GameWorld(GameApp app)
        {
            m_app = app;
            Objects = new Dictionary<int, Hashtable>();
        }

        private IEnumerable<Player> Entered
        {
            get { return m_app.Players.Where(p => p.Entered).ToList(); }
        }

        private void SendAll(Data data)
        {
            foreach (Player player in Entered)
            {
                player.Connection.SendEvent(data);
            }
        }

        private void SendOthers(Player player, Data data)
        {
            foreach (Player other in Entered.Where(p => p != player))
            {
                other.Connection.SendEvent(data);
            }
        }

        private static void After(float fSeconds, Action action)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (Server.Sync)
                {
                    action();
                }
                timer.Dispose();
            }, null, (int)(fSeconds * 1000), Timeout.Infinite);
        }

        private static ItemSubscribed Subscribed(Player player)
        {
            return new ItemSubscribed(player.ItemId, 0, (byte)EItemType.Avatar, new[] { player.X, player.Y, player.Z }, 0, player.Revision, player.ItemId, new Hashtable());
        }

        #region players
        /// <summary>
        /// The player is in: its properties are set, it sees the others and the level, they see it.
        /// </summary>
        public void Enter(Player player)
        {
            if (!Entered.Any(p => p != player))
            {
                StartRound();
            }
            player.Properties = new Hashtable
            {
                { ItemPropertiesName.Name, player.Data.m_name }, { "team", player.Data.m_teamId }, { "kills", 0 }, { "deads", 0 },
                { "$weapon", 1 }, { "$altweapon", -1 }, { "attackspeed", 1000 },
            };
            player.Ammo[1] = StaticDb.Instance.weapon[1].bullets_count.Value;

            foreach (Player other in Entered.Where(p => p != player))
            {
                player.Connection.SendEvent(Subscribed(other));
                other.Connection.SendEvent(Subscribed(player));
            }
            player.Connection.SendEvent(new SceneObjectReplication(-1, new Hashtable(), new Hashtable(Objects.ToDictionary(o => o.Key, o => (object)new Hashtable(o.Value)))));
            player.Connection.SendEvent(TimerEvent());
        }

        private SceneObjectEvent TimerEvent()
        {
            return new SceneObjectEvent(1, 1, new Hashtable { { "timer", (double)Math.Max(0, RoundSeconds - (DateTime.UtcNow - m_roundStart).TotalSeconds) } });
        }

        public void Leave(Player player)
        {
            SendOthers(player, new ItemUnsubscribed(0, player.ItemId, (byte)EItemType.Avatar));
        }

        public void Spawn(Player player)
        {
            player.X = 10 + 80 * player.Data.m_teamId;
            player.Y = 0;
            player.Z = 50;
        }

        public void SetProperty(Player player, string strName, object value)
        {
            player.Properties[strName] = value;
            player.Revision++;
            SendAll(new ItemPropertiesChanged((byte)EItemType.Avatar, player.ItemId, player.Revision, new Hashtable { { strName, value } }));
        }

        private void SetState(Player player, EItemStates eState)
        {
            EItemStates eOld = player.State;
            player.State = eState;
            SendAll(new ItemChangeState(player.ItemId, (byte)EItemType.Avatar, (int)eState, (int)eOld));
        }
        #endregion players

        #region own actions
        public void Move(Player player, float x, float z, float vx, float vz, bool bMove)
        {
            player.X = x;
            player.Z = z;
            SendOthers(player, new ItemMoved((byte)EItemType.Avatar, player.ItemId, x, z, vx, vz, bMove));
        }

        public void LookTo(Player player, float x, float y, float z)
        {
            SendOthers(player, new ItemLookToPoint((byte)EItemType.Avatar, player.ItemId, x, y, z));
        }

        public bool TryAttack(Player player, int iWeaponId, float[] pos)
        {
            StaticData.weapon weapon;
            if (player.State != EItemStates.Idle || (!Equals(player.Properties["$weapon"], iWeaponId) && !Equals(player.Properties["$altweapon"], iWeaponId))
                || !StaticDb.Instance.weapon.TryGetValue(iWeaponId, out weapon))
            {
                return false;
            }
            DateTime last;
            float fCooldown = weapon.cooldown.Value * (int)player.Properties["attackspeed"] / 1000f;
            if (player.LastAttack.TryGetValue(iWeaponId, out last) && (DateTime.UtcNow - last).TotalSeconds < fCooldown)
            {
                return false;
            }
            if (weapon.bullets_count.Value > 0 && player.Ammo[iWeaponId] < weapon.bullets_per_attack.Value)
            {
                return false;
            }

            player.LastAttack[iWeaponId] = DateTime.UtcNow;
            player.Ammo[iWeaponId] -= weapon.bullets_per_attack.Value;
            StaticData.bullet record = StaticDb.Instance.bullet[weapon.bullet_id.Value];
            if (record.explosion_radius.Value < 0)
            {
                int iInstanceId = ++m_iNextId;
                SendAll(new CreateInteractor(record.interactor_id.Value, iInstanceId, new Hashtable { { player.ItemId, true } }));
                After(InteractorSeconds, () => SendAll(new DestroyInteractor(iInstanceId)));
                return true;
            }

            BulletItem bullet = new BulletItem { Id = "bullet" + ++m_iNextId, Caster = player, Record = record };
            m_bullets[bullet.Id] = bullet;
            SendAll(new ItemSubscribed(bullet.Id, 0, (byte)EItemType.Bullet, pos, 0, 0, player.ItemId,
                new Hashtable { { "bulletid", record.id.Value }, { "caster", player.ItemId } }));
            After(record.life_time.Value, () => DestroyBullet(bullet.Id));
            return true;
        }

        private bool DestroyBullet(string strId)
        {
            if (!m_bullets.Remove(strId))
            {
                return false;
            }
            SendAll(new ItemDestroyed(strId, (byte)EItemType.Bullet));
            return true;
        }

        public bool Explode(Player player, string strBulletId, float x, float z)
        {
            BulletItem bullet;
            if (!m_bullets.TryGetValue(strBulletId, out bullet) || bullet.Caster != player)
            {
                return false;
            }
            DestroyBullet(strBulletId);

            float fRadius = bullet.Record.explosion_radius.Value;
            foreach (Player target in Entered.Where(p => p.Data.m_teamId != player.Data.m_teamId && p.State == EItemStates.Idle))
            {
                if (Math.Abs(target.X - x) <= fRadius && Math.Abs(target.Z - z) <= fRadius)
                {
                    Kill(player, target);
                }
            }
            Hashtable wall = Objects[4];
            if ((int)wall["teamId"] != player.Data.m_teamId && !(bool)wall["isDead"] && Math.Abs(50 - x) <= fRadius && Math.Abs(50 - z) <= fRadius)
            {
                int iHp = (int)wall["hp"] - 1;
                Replicate(4, "hp", iHp);
                if (iHp <= 0)
                {
                    Replicate(4, "isDead", true);
                    SendAll(new SceneObjectEvent(4, 0, new Hashtable()));
                }
            }
            return true;
        }

        public bool TryPickUp(Player player, int iObjectId)
        {
            Hashtable generator;
            if (player.State != EItemStates.Idle || !Objects.TryGetValue(iObjectId, out generator) || !Equals(generator["haveBonus"], true))
            {
                return false;
            }
            Replicate(iObjectId, "haveBonus", false);
            int iFixed = (int)generator["fixedBonusId"];
            StaticData.weapon weapon = (iFixed == -1 ? BonusDb.m_bonuses[(int)generator["bonusId"]] : BonusDb.m_fixedBonuses[iFixed]).m_recordWeapon;
            player.Ammo[weapon.id.Value] = weapon.bullets_count.Value;
            player.LastAttack.Remove(weapon.id.Value);
            SetProperty(player, weapon.is_alt.Value ? "$altweapon" : "$weapon", weapon.id.Value);
            return true;
        }

        private void Replicate(int iObjectId, string strName, object value)
        {
            Objects[iObjectId][strName] = value;
            SendAll(new SceneObjectReplication(iObjectId, new Hashtable { { strName, value } }, new Hashtable()));
        }
        #endregion own actions

        #region round
        private void StartRound()
        {
            m_bEnded = false;
            m_roundStart = DateTime.UtcNow;
            m_bullets.Clear();
            Objects.Clear();
            Objects[1] = new Hashtable { { "spawnDelay", 3f } };
            Objects[2] = new Hashtable { { "bonusId", 3 }, { "fixedBonusId", -1 }, { "haveBonus", true } };
            Objects[3] = new Hashtable { { "bonusId", 0 }, { "fixedBonusId", 0 }, { "haveBonus", true } };
            Objects[4] = new Hashtable { { "hp", 2 }, { "hpMax", 2 }, { "teamId", 0 }, { "isDead", false } };
            if (m_roundTimer != null)
            {
                m_roundTimer.Dispose();
            }
            // Once a second: the time left to every entered player, or the end of the round.
            m_roundTimer = new Timer(_ =>
            {
                lock (Server.Sync)
                {
                    if ((DateTime.UtcNow - m_roundStart).TotalSeconds >= RoundSeconds)
                    {
                        EndRound();
                    }
                    else
                    {
                        SendAll(TimerEvent());
                    }
                }
            }, null, 1000, 1000);
        }

        /// <summary>
        /// The rules' kill: also what the explosion rule calls.
        /// </summary>
        public void Kill(Player killer, Player target)
        {
            SetState(target, EItemStates.Death);
            SetProperty(killer, "kills", (int)killer.Properties["kills"] + 1);
            SetProperty(target, "deads", (int)target.Properties["deads"] + 1);
            SendAll(new SceneObjectEvent(1, 0, new Hashtable { { "killer", killer.Data.m_name }, { "target", target.Data.m_name } }));
            After((float)Objects[1]["spawnDelay"], () =>
            {
                Spawn(target);
                SendAll(new ItemTeleport((byte)EItemType.Avatar, target.ItemId, target.X, target.Y, target.Z, 0));
                SetState(target, EItemStates.Idle);
            });

            int iTeamKills = Entered.Where(p => p.Data.m_teamId == killer.Data.m_teamId).Sum(p => (int)p.Properties["kills"]);
            if (iTeamKills >= KillsToWin)
            {
                EndRound();
            }
        }

        public void EndRound()
        {
            if (m_bEnded)
            {
                return;
            }
            m_bEnded = true;
            if (m_roundTimer != null)
            {
                m_roundTimer.Dispose();
            }

            Func<int, int> teamKills = t => m_app.Players.Where(p => p.Data.m_teamId == t).Sum(p => p.Kills);
            int iWinner = teamKills(0) > teamKills(1) ? 0 : teamKills(1) > teamKills(0) ? 1 : -1;
            Hashtable golds = new Hashtable(), kills = new Hashtable(), deaths = new Hashtable(), xp = new Hashtable();
            foreach (Player player in m_app.Players)
            {
                string strId = "avatar" + player.Data.m_accountId;
                golds[strId] = 10 * player.Kills + (player.Data.m_teamId == iWinner ? 50 : 0);
                kills[strId] = player.Kills;
                deaths[strId] = player.Deaths;
                xp[strId] = 20 * player.Kills + 10;
            }
            SendAll(new GameEnd(iWinner, golds, kills, deaths, xp));
        }
        #endregion round
    }
}
