/*
 * A weak reference typed to T; Cast rewraps the same target as a derived type NT.
 */
using System;

namespace Utils {
	public class WPtr<T> : WeakReference {
		public T Obj { get { return (T)Target; } }

		public WPtr(T obj) : base(obj) { 
		}

		public WPtr<NT> Cast<NT >() where NT : T {
			return new WPtr<NT >((NT)(object)Obj);
		}
	}
}
