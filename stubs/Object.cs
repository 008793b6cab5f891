// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object.
// Plain replacement so the game's scripts build and run without Unity: a destroyed object
// compares equal to null and converts to false, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string _name = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static void Destroy(Object obj) { if (Alive(obj)) Host.QueueDestroy(obj); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Instantiate(original, position, rotation);
		}

		// An array of the requested element type, as Unity returns (so "as T[]" works).
		public static Object[] FindObjectsOfType(Type type) {
			Object[] found = Found(type).ToArray();
			Object[] typed = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Found(typeof(T)).Cast<T>().ToArray();
		}

		static IEnumerable<Object> Found(Type type) {
			foreach (GameObject go in GameObject.all.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static bool operator ==(Object x, Object y) {
			bool xa = Alive(x), ya = Alive(y);
			if (!xa || !ya) return xa == ya;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return Alive(exists); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}
}
