// Stand-in for the Unity engine (UnityEngine): Component, Behaviour.
// Plain replacement so the game's scripts build and run without Unity.
using System;

namespace UnityEngine {
	public class Component : Object {
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component {
		internal bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && !destroyed) {
					if (value) Lifecycle.Enable(mb);
					else Lifecycle.Disable(mb);
				}
			}
		}
	}
}
