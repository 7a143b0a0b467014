/*
 * A named value that passes its name and new value to every listener on each set.
 * SynchPropertyAttribute is a field marker with no members.
 */
using System;

namespace MMO.Common.World.SceneObjectTypes {
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class SynchPropertyAttribute : Attribute
	{
	}


	public class Property<T> : IProperty
	{
		private T m_value;
		private Action<string, T> m_listeners;

		public string Name {get; private set;}
		public T Value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
				if(m_listeners != null)
				{
					m_listeners(Name, m_value);
				}
			}
		}

		public void SetValue(object val)
		{
			// The cast throws when val's runtime type is not T, for example a boxed int given to a
			// long property.
			Value = (T)val;
		}

		public void AddListener(Action<string, T> action)
		{
			m_listeners += action;
		}

		public void AddListener(Action<string, T> action, bool bInitCall)
		{
			AddListener(action);
			if(bInitCall)
			{
				action(Name, Value);
			}
		}

		public void RemoveListener(Action<string, T> action)
		{
			m_listeners -= action;
		}

		public Property(string strName, T val = default(T))
		{
			Name = strName;
			// Goes through the setter before any listener exists, so no one is notified.
			Value = val;
		}
	}
}
