/*
 * The base rules object for a scene has no-op end-of-game handling and a zero spawn delay. CTF
 * overrides both: it reads its spawn delay from a synchronized property and forwards kill events,
 * timer events and final results to the game listener.
 */
using MMO.Common.World;
using System.Collections.Generic;
using System.Collections;
using MMO.Client.Unity.World.Objects;
using MMO.Common.NetData;

namespace MMO.Client.Unity.World.Rules
{
	public class SceneRules : SceneObjectWrapper, ISceneRules
	{
		public virtual void OnGameEnd(GameEnd data) {}

		/// <summary>
		/// Seconds a dead player waits before respawning.
		/// </summary>
		public virtual float GetSpawnDelay() { return 0; }
	}

	public class CTF : SceneRules
	{
		[MMO.Common.World.SceneObjectTypes.SynchProperty]
		public float spawnDelay = 0;

		public override float GetSpawnDelay() { return spawnDelay; }

		public override void HandleEvent(int iEventId, Hashtable param)
		{
			// Killer and target are forwarded as strings; a missing or non-string entry arrives as
			// null.
			if (iEventId == (int)MMO.Common.World.Rules.CTF.EEvents.ON_KILL)			// kill info
			{
				NetGame.Instance.GameListener.ShowKillInfo(NetGame.Instance, param["killer"] as string, param["target"] as string);
			}
			if (iEventId == (int)MMO.Common.World.Rules.CTF.EEvents.ON_SYNCH_TIMER) 
			{
				// Timer sync passes its raw event id and parameters straight to the listener.
				NetGame.Instance.GameListener.OnGameRulerEvent(NetGame.Instance, iEventId, param);
			}
		}

		public override void OnGameEnd(GameEnd data)
		{
			List<PlayerInfo> arPlayersInfo = new List<PlayerInfo>();
			// Players are taken from the gold table; an id that does not resolve to an avatar item
			// is left out of the results.
			foreach (string id in data.m_arAddGolds.Keys)
			{
				Item item;
				if (NetGame.Instance.TryGetItem(MMO.Common.EItemType.Avatar, id, out item))
				{
					PlayerInfo info = new PlayerInfo();
					info.AvatarId	= item.Id;
					// Kills, deaths, gold and xp are looked up by the same id in their own tables.
					info.Kills   	= (data.m_arKills[id] as int?).Value;
					info.Deads   	= (data.m_arDeath[id] as int?).Value;
					info.Golds   	= (data.m_arAddGolds[id] as int?).Value;
					info.Xp   		= (data.m_arXp[id] as int?).Value;
					info.Name		= item.Property[MMO.Common.ItemPropertiesName.Name] as string;
					info.Team    	= item.Team;
					arPlayersInfo.Add(info);
				}
			}
			NetGame.Instance.GameListener.OnGameEnd(data.m_iWinnerTeamId, arPlayersInfo);
		}
	}
}
