/*
 * Holds the teamId property key for player spawn points.
 */
namespace MMO.Common.World.SceneObjectTypes
{
	public static class PlayerSpawnPoint
	{
		public static readonly string TeamId = "teamId";
	}
}
