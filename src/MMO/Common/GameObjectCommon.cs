/*
 * Item states, plus byte-backed item kinds where Avatar is 0 and Bullet is 1.
 */
namespace MMO.Common
{
	public enum EItemStates
	{
		Idle,
		Death,
		Hide
	}

	public enum EItemType : byte
	{
		Avatar,
		Bullet
	}
}
