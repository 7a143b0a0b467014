/*
 * Holds a value and calls every subscribed listener with the new value on each set, even when the
 * value is unchanged.
 */
using System;

namespace MMO.Common.Utils {
	public class PropValue<T>
	{
		private T m_value;
		private Action<T> m_listeners;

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
					m_listeners(m_value);
				}
			}
		}

		public void AddListener(Action<T> action)
		{
			m_listeners += action;
		}

		/// <summary>
		/// With bInitCall, only the new listener is invoked once with the current value.
		/// </summary>
		public void AddListener(Action<T> action, bool bInitCall)
		{
			AddListener(action);
			if(bInitCall)
			{
				action(Value);
			}
		}

		public void RemoveListener(Action<T> action)
		{
			m_listeners -= action;
		}
	}
}
