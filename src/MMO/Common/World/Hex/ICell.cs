/*
 * Declares a grid cell: its integer index and whether a point lies inside it.
 */
using MMO.Common.Mathv;

namespace MMO.Common.World.Hex {
	public interface ICell
	{
		Vector Index { get; }

		bool IsInside(Vec3 vPoint);
	}
}
