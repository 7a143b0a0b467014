/*
 * String property keys and an event enum for CTF rules, where ON_KILL is 0 and ON_SYNCH_TIMER is
 * 1.
 */
namespace MMO.Common.World.Rules {
	public class CTF
	{
		public static readonly string SpawnDelay = "spawnDelay";

		#region Item Properties
		public static readonly string Property_ItemTeam = "team";
		public static readonly string Property_ItemKills = "kills";
		public static readonly string Property_ItemDeads = "deads";
		#endregion

		public enum EEvents
		{
			ON_KILL,
			ON_SYNCH_TIMER
		}
	}
}
