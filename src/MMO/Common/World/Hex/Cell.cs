/*
 * A hex cell with a grid index whose Y is always 0, a center and a type. It tests whether a
 * point's x and z fall within a diamond around WorldPos, and converts itself to its serialization
 * record.
 */
using MMO.Common.Mathv;
using System;

namespace MMO.Common.World.Hex {
	public class Cell : ICell
	{
		private float m_fHorizontal;
		private float m_fVertival;
		public Vec3 Center {get; private set;}	//in real world coordinates (inside Grid)
		public Vec3 WorldPos {get; private set;}	//absolute world coordinates

		public Vector Index	
		{
			get;
			private set;
		}

		public ECellType Type
		{
			get;
			private set;
		}

		public Cell(Vec3 vPos, float fH, float fV, int x, int y, ECellType type)
		{
			Center = vPos;
			WorldPos = vPos;
			m_fHorizontal = fH;
			m_fVertival = fV;
			Index = new Vector(){X = x, Y = 0, Z = y};
			Type = type;
		}

		public bool IsInside(Vec3 vPoint)
		{
			float px = Math.Abs(vPoint.x - WorldPos.x);
			float py = Math.Abs(vPoint.z - WorldPos.z);

			if (py > m_fVertival * 2)
				return false;

			// Same as px/(2H) + py/(2V) <= 1. With H 0.866 and V 0.5, offset (0.5, 0.3) gives
			// 0.866 - 0.25 - 0.26 = 0.356, so the point is inside.
			return 2 * m_fVertival * m_fHorizontal - m_fVertival * px - m_fHorizontal * py >= 0.0f;
		}

		public CellSerializeWrapper ToSerialize()
		{
			CellSerializeWrapper wrapper = new CellSerializeWrapper();
			wrapper.t = (int)Type;
			wrapper.h = Center.y;

			return wrapper;
		}
	}
}
