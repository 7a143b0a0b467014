/*
 * Cell record stored as XML attributes t, for type, and h, for height.
 */
using System.Xml.Serialization;

namespace MMO.Common.World.Hex {
	[System.Serializable]
	public class CellSerializeWrapper
	{
		[XmlAttribute]
		public int t;	//type of cell
		[XmlAttribute]
		public float h;	//height
	}
}
