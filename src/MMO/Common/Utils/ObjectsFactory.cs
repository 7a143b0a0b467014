/*
 * Maps class names to the types marked with RegInFactoryAttribute for this T, and creates them by
 * name. Each closed T builds its own map once, in the static constructor.
 */
using System;
using System.Collections.Generic;

namespace MMO.Common.Utils
{
	public class ObjectsFactory<T>
	{
		private static Dictionary<string, Type> m_arName2Type;

		static ObjectsFactory()
		{
			m_arName2Type = new Dictionary<string, Type>();

			var types = typeof(T).Assembly.GetTypes();

			foreach (var curType in types)
			{
				if (Attribute.IsDefined(curType, typeof(RegInFactoryAttribute)))
				{
					var attribute = Attribute.GetCustomAttribute(curType, typeof(RegInFactoryAttribute)) as RegInFactoryAttribute;
					if (attribute.FactoryType == typeof(T))
					{
						// Only T's own assembly is scanned, keyed by simple Name; two matching
						// classes with one name make Add throw, which fails the type initializer.
						m_arName2Type.Add(curType.Name, curType);
					}
				}
			}
		}

		public static Type Find(string strTypeName)
		{
			if(!m_arName2Type.ContainsKey(strTypeName))
			{
				return null;
			}
			return m_arName2Type[strTypeName];
		}

		public static T Produce(string strTypeName)
		{
			Type type = Find(strTypeName);
			if (type == null)
				return default (T);
			// Needs a public parameterless constructor, and the created object must convert to T.
			return (T)Activator.CreateInstance(type);
		}
	}
}
