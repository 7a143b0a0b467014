using System.Xml.Serialization;

namespace MMO.Common.World.Hex {
	/// <summary>
	/// Cells in row-major order z*width+x.
	/// </summary>
	[System.Serializable]
	public class GridSerializeWrapper
	{
		[XmlAttribute]
		public int width;	//cells along X
		[XmlAttribute]
		public int height;	//cells along Z
		[XmlAttribute]
		public float radius;	//cell size
		/// <summary>
		/// Holds width * height cells; width 4, height 3 gives 12.
		/// </summary>
		public CellSerializeWrapper[] cells;
	}
}
