/*
 * Holds shared string constants naming item property keys: name, xp and ai.
 */
namespace MMO.Common
{
	public class ItemPropertiesName
	{
		public static readonly string Name = "name";
		public static readonly string Xp = "xp";
		public static readonly string Ai = "ai";
	}
}
