using System;

namespace MMO.Common.Utils
{
	/// <summary>
	/// Marks a class so that ObjectsFactory of FactoryType registers it by its short name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class RegInFactoryAttribute : Attribute
	{
		public Type FactoryType
		{
			get;
			set;
		}

		public RegInFactoryAttribute(Type factoryType)
		{
			FactoryType = factoryType;
		}
	}
}
