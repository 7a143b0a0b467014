/*
 * A hex grid of Width by Height cells in offset columns, saved to and loaded from XML.
 * FromSerialize lays out cell centers from CellSize. GetNeighboringCellsIndex gives the in-range
 * neighbors of an index, at most six, and GetCell, IsNeighboring and the nearest-neighbor lookups
 * build on it. Lookups index the cell array as [x, 0, z], so its middle dimension is always 1, and
 * Load replaces the whole array.
 */
using MMO.Common.Mathv;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace MMO.Common.World.Hex {
	public class Grid : IGrid
	{
		#region Properties
		private Cell[,,] m_arCells;

		public int Width
		{
			get;
			private set;
		}

		public int Height
		{
			get;
			private set;
		}

		public float CellSize
		{
			get;
			private set;
		}

		public Vec3 Pos
		{
			get;
			private set;
		}

		public ICell[,,] Cells
		{
			get
			{
				return m_arCells;
			}
		}
		#endregion

		/// <summary>
		/// For side columns, even x takes neighbors from rows y-1 and y, and odd x from rows y and
		/// y+1. Both also take y-1 and y+1 in the same column. Out-of-range indices are dropped.
		/// For x 2 and y 3 this gives (1,2), (1,3), (2,2), (2,4), (3,2) and (3,3).
		/// </summary>
		public static List<Vector> GetNeighboringCellsIndex(int x, int y, int iWidth, int iHeight)
		{
			List<Vector> arNeighboringCells = new List<Vector>();

			bool bOdd = x % 2 == 1;

			if (!bOdd)
			{
				for (int curX = x - 1; curX <= x + 1; curX++)
				{
					int to_end = y;
					if (curX == x)
					{
						to_end = y + 1;
					}

					for (int curY = y - 1; curY <= to_end; curY++)
					{
						if (curX != x || curY != y)
						{ 
							if( curX >= 0 && curY >= 0 && 
							    curX < iWidth && curY < iHeight)
							{
								Vector curVec = new Vector();
								curVec.X = curX;
								curVec.Z = curY;

							    arNeighboringCells.Add(curVec);
							}
						}
					}
				}
			}
			else
			{
				for (int curX = x - 1; curX <= x + 1; curX++)
				{
					int to_end = y + 1;
					int from_begin = y;
					if (curX == x)
					{
						to_end = y + 1;
						from_begin = from_begin -1;
					}

					for (int curY = from_begin; curY <= to_end; curY++)
					{
						if (curX != x || curY != y)
						{ 
							if( curX >= 0 && curY >= 0 && 
							   curX < iWidth && curY < iHeight)
							{
							    Vector curVec = new Vector();
							    curVec.X = curX;
							    curVec.Z = curY;

							    arNeighboringCells.Add(curVec);
							}
						}
					}
				}
			}

			return arNeighboringCells;
		}

		/// <summary>
		/// A null predicate keeps every in-range neighbor.
		/// </summary>
		public List<Cell> GetNeighboringCells(int x, int y, Predicate<Cell> isValidCell = null)
		{
			List<Cell> arNeighboringCells = new List<Cell>();

			List<Vector> arNeighboringIndices = GetNeighboringCellsIndex(x, y, this.Width, this.Height);
			foreach(var curIndex in arNeighboringIndices)
			{
				if( isValidCell == null || isValidCell(this.m_arCells[curIndex.X, 0, curIndex.Z]) == true )
					arNeighboringCells.Add(this.m_arCells[curIndex.X, 0, curIndex.Z]);
			}

			return arNeighboringCells;
		}

		/// <summary>
		/// Distance is measured to Pos plus each cell's Center. Ties keep the first cell found, and
		/// the result is null when no neighbor passes the predicate.
		/// </summary>
		public Cell GetNearNeighboringCell(Vec3 vPoint, int x, int y, Predicate<Cell> isValidCell = null)
		{
			float fDistance = 9999999f;
			Cell nearestNeighbor = null;

			List<Cell> arNeighboringCells = GetNeighboringCells(x, y, null);
			foreach(var curCell in arNeighboringCells)
			{
				if(isValidCell == null || isValidCell(curCell) == true)
				{
					float curDistance = Vec3.Distance(vPoint, this.Pos + curCell.Center);
					if(curDistance < fDistance)
					{
						nearestNeighbor = curCell;
						fDistance = curDistance;
					}
				}
			}

			return nearestNeighbor;
		}

		/// <summary>
		/// Looks one CellSize along vDir from the source and picks the neighbor nearest that point.
		/// </summary>
		public Cell GetDirectedNeighboringCell(Cell source, Vec3 vDir)
		{
			return GetNearNeighboringCell(source.WorldPos + vDir * CellSize, source.Index.X, source.Index.Z, null);
		}


		#region Serialization
		public bool Save(string strFileName)
		{
			// FileMode.Create truncates an existing file.
			using (FileStream sr = File.Open(strFileName, FileMode.Create))
			{
				if (sr == null)
				{
					return false;
				}

				XmlSerializer serializer = new XmlSerializer(typeof(GridSerializeWrapper));
		        serializer.Serialize(sr, ToSerialize());

		        sr.Close();
			}

			return true;
		}

		public bool Load(string strFileName)
		{
			using (FileStream sr = File.Open(strFileName, FileMode.Open))
			{
				if( sr == null )
				{
				    return false;
				}

			    XmlSerializer deserializer = new XmlSerializer(typeof(GridSerializeWrapper));
				GridSerializeWrapper curreWrapper;
				// A null XmlResolver keeps the reader from resolving external resources while
				// parsing.
				using (XmlReader reader = XmlReader.Create(sr, new XmlReaderSettings { XmlResolver = null }))
				{
					curreWrapper = deserializer.Deserialize(reader) as GridSerializeWrapper;
				}

				FromSerialize(curreWrapper);

				sr.Close();
			}

			return true;
		}
		#endregion	

		#region ICell
		public ICell GetCell(Vec3 vPoint)
		{
			// fRadius is cos(0.523599) times CellSize, about 0.866 CellSize, and the row pitch is
			// twice that. For CellSize 1 and offset (2, 3), the column is (int)(2/1.5) = 1 and the
			// row is (int)(3/1.732) = 1. Truncation toward zero maps small negative offsets to
			// index 0.
			float fRadius = (float)Math.Cos(0.523599f) * CellSize;
			int iIndX = (int)((vPoint.x - Pos.x) / (CellSize * 1.5f));
			int iIndY = (int)((vPoint.z - Pos.z) / (fRadius * 2));

			if(iIndX >= Width || iIndY >= Height || iIndX < 0 || iIndY < 0) {
				return null;
			}

			if (Cells[iIndX, 0, iIndY].IsInside(vPoint))
			{
				return Cells[iIndX, 0, iIndY];
			}

			// The estimated cell can miss near edges, so its neighbors are tested in turn. The
			// first cell that contains the point wins; otherwise the result is null.
			List<Cell> arNeigborCells = GetNeighboringCells(iIndX, iIndY, null);
			foreach(var curCell in arNeigborCells)
			{
				if (curCell.IsInside(vPoint))
				{
					return curCell;
				}

			}

			return null;
		}

		/// <summary>
		/// Compares by reference. A cell never lists itself as a neighbor, so passing the same cell
		/// twice returns false.
		/// </summary>
		public bool IsNeighboring(ICell first, ICell second)
		{
			List<Cell> arNeigborCells = GetNeighboringCells(first.Index.X, first.Index.Z);
			foreach(Cell cur in arNeigborCells)
			{
				if(cur == second)
					return true;
			}	

			return false;
		}
		#endregion

		#region Private
		private GridSerializeWrapper ToSerialize()
		{
			GridSerializeWrapper wrapper = new GridSerializeWrapper();
			wrapper.width = Width;
			wrapper.height = Height;
			wrapper.radius = CellSize;
			wrapper.cells = new CellSerializeWrapper[Width * Height];
			for(int curX = 0; curX < Width; curX++)
			{
				for(int curZ = 0; curZ < Height; curZ++)
				{
					// Stored row-major by z: with Width 4, cell (1, 2) lands at index 9, the order
					// FromSerialize reads.
					wrapper.cells[curZ * Width + curX] = m_arCells[curX, 0, curZ].ToSerialize();
				}
			}

			return wrapper;
		}

		private void FromSerialize(GridSerializeWrapper wrapper)
		{
			Width = wrapper.width;
			Height = wrapper.height;
			CellSize = wrapper.radius;
			m_arCells = new Cell[Width, 1, Height];

			float fRadius = (float)Math.Cos(0.523599f) * CellSize;
			float fHalfSize = CellSize * 0.5f;
			float fHorizontal = fRadius;
			
			// Starts one step before column 0, so the first increments put cell (0,0) at x 0 and z
			// 0.
			Vec3 vCellPos = new Vec3(-CellSize * 1.5f, 0f, -fHorizontal * 2);
			for(int ix = 0; ix < Width; ix++)
			{        
				vCellPos.x += CellSize * 1.5f;
				// Odd columns are shifted by fHorizontal, half a row pitch. For CellSize 1, cell
				// (1, 2) sits at x 1.5 and z 5 × 0.866 ≈ 4.33, plus its stored height.
				if(ix % 2 == 1) {
					vCellPos.z += fHorizontal;
				}
				for(int iz = 0; iz < Height; iz++) {
					CellSerializeWrapper curCell = wrapper.cells[iz * Width + ix];
					vCellPos.z += fHorizontal * 2;
					m_arCells[ix, 0, iz] = new Cell(vCellPos + new Vec3(0f, curCell.h, 0f), 
						                                               fHorizontal, fHalfSize, ix, iz, (ECellType)curCell.t);
				}
				// Resets z for the next column, where the odd-column shift is applied again.
				vCellPos.z = -fHorizontal * 2;
			}  
		}
		#endregion
	}
}
