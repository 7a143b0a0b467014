/*
 * XML records for a scene and its objects. Fields marked XmlAttribute become attributes, and the
 * rest become child elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MMO.Common.Mathv;

namespace MMO.Common.World {
	[Serializable]
	public class SceneObjectId
	{
		[XmlAttribute]
		public int id;
	}

	[Serializable]
	public class SOPropertyWrapper
	{
		public string name;
		/// <summary>
		/// Typed as object, so XmlSerializer must know any non-primitive runtime type stored here.
		/// </summary>
		public object value;
	}

	[Serializable]
	public class SceneObjectSerializeWrapper
	{
		[XmlAttribute]
		public int id;
		[XmlAttribute]
		public string type; //scene object type
		public Vec3 pos;
		public Vec3 rot;
		[XmlAttribute]
		public int parentId;
		[XmlAttribute]
		public bool updatable;
		[XmlAttribute]
		public bool enabled;
		public List<SOPropertyWrapper> properties;
		public List<int> brothers;
	}

	[Serializable]
	public class SceneSerializeWrapper
	{
		public string name;
		public int rulesObjectId;
		public List<SceneObjectSerializeWrapper> objects;
	}
}
