/*
 * Property keys for spawn points: prototype, max_count and delay.
 */
namespace MMO.Common.World.SceneObjectTypes
{
	public static class SpawnPoint
	{
		public static readonly string Prototype = "prototype";
		public static readonly string MaxCount = "max_count";
		public static readonly string Delay = "delay";
	}
}
