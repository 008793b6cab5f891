// Stand-in for the Unity engine (UnityEngine): GameObject.
// Plain replacement so the game's scripts build and run without Unity: components, tags,
// layers and activation, with OnEnable/OnDisable sent through the active children.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();
		// Host-side: every live object, prefabs included (test activeInHierarchy to skip them).
		internal static IEnumerable<GameObject> All { get { return all.ToArray(); } }

		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab;
		Transform _transform;
		bool _activeSelf = true;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0) {
			foreach (Type t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		internal GameObject(string name, bool rect) {
			this.name = name;
			_transform = rect ? new RectTransform() : new Transform();
			_transform.go = this;
			components.Add(_transform);
			all.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, whose setter throws for a
		/// tag that is not defined in the project.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy {
			get {
				if (destroyed || !_activeSelf) return false;
				Transform p = _transform._parent;
				return p == null ? !prefab : p.go.activeInHierarchy;
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value) {
			// On a destroyed object this returns quietly, where Unity throws a
			// MissingReferenceException.
			if (_activeSelf == value || destroyed) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			Lifecycle.ActivationChanged(this, was);
		}

		internal void SetActiveQuiet(bool value) { _activeSelf = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			if (type == typeof(RectTransform) && !(_transform is RectTransform)) {
				RectTransform rt = new RectTransform();
				rt.go = this;
				rt.CopyFrom(_transform);
				components[components.IndexOf(_transform)] = rt;
				_transform = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type);
			Serializer.Fill(c);
			Lifecycle.Attach(this, c, true);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>() {
			return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> list) {
			if (!includeInactive && !g.activeInHierarchy) return;
			list.AddRange(g.GetComponents<T>());
			foreach (Transform c in g._transform.children.ToArray()) Collect(c.go, includeInactive, list);
		}

		public static GameObject Find(string name) {
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject g in all.ToArray()) {
				if (!g.activeInHierarchy || g.name != path[0]) continue;
				if (path.Length == 1) return g;
				Transform t = g.transform.Find(string.Join("/", path, 1, path.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, and FindWithTag gives null, unlike
		/// Unity, where both throw for a tag that is not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return all.Where(g => g.activeInHierarchy && g._tag == tag).ToArray();
		}

		public static GameObject FindWithTag(string tag) {
			return all.FirstOrDefault(g => g.activeInHierarchy && g._tag == tag);
		}
	}
}
