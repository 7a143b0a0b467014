/*
 * Declares a grid: its cells, the cell holding a point, and a neighbour test.
 */
using MMO.Common.Mathv;

namespace MMO.Common.World.Hex {
	public interface IGrid
	{
		ICell[,,] Cells { get; }

		ICell GetCell(Vec3 vPoint);

		bool IsNeighboring(ICell first, ICell second);
	}
}
