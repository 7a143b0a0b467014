/*
 * Names two bullet kinds, starting at 1 so zero matches neither.
 */
namespace MMO.DbProxy.StaticData
{
	public enum EBulletType
	{
		SIMPLE = 0x1,
		MINE   = 0x2,
	}
}
