/*
 * Property keys and death or revive events for destroyable objects, where ON_DEATH is 0 and
 * ON_REVIVE is 1.
 */
namespace MMO.Common.World.SceneObjectTypes {
	public static class Destroyable
	{
		public static readonly string hp = "hp";
		public static readonly string teamId = "teamId";
		public static readonly string isDead = "isDead";
		public static readonly string bound = "bound";

		public enum Events
		{
			ON_DEATH,
			ON_REVIVE,
		}
	}
}
