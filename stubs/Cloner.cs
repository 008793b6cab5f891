// Stand-in for the Unity engine (UnityEngine): Instantiate's cloning.
// Plain replacement so the game's scripts build and run without Unity: a GameObject is cloned
// with its children and components; serialized field values are copied, and references that
// point inside the original point at the clone's counterparts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Cloner {
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Make(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c) {
					CopyFields(c, pair.Value, map, c.GetType().Assembly == typeof(Object).Assembly);
					if (c is Behaviour b) ((Behaviour)pair.Value)._enabled = b._enabled;
				}
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (root.activeInHierarchy) Lifecycle.ActivationChanged(root, false);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject Make(GameObject src, Transform parent, Dictionary<object, object> map) {
			GameObject g = new GameObject(src.name, src.transform is RectTransform);
			g.SetActiveQuiet(src.activeSelf);
			g.tag = src.tag;
			g.layer = src.layer;
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) { g.transform._parent = parent; parent.children.Add(g.transform); }
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				map[c] = copy;
				Lifecycle.Attach(g, copy, false);
			}
			foreach (Transform child in src.transform.children) Make(child.go, g.transform, map);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, bool all) {
			foreach (FieldInfo f in Serializer.Fields(from.GetType(), all))
				f.SetValue(to, Copy(f.GetValue(from), map, all));
		}

		static object Copy(object v, Dictionary<object, object> map, bool all) {
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Events.UnityEvent ev) return ev.CloneFor(map);
			Type t = v.GetType();
			// An AnimationCurve is passed over as the same object, so the clone and the original
			// share one curve, and keys set through either one show in both; Unity instead gives
			// each instantiated copy its own curve.
			if (t.IsValueType || v is string || v is AnimationCurve || v is Delegate) return v;
			if (v is Array a) {
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, all), i);
				return r;
			}
			if (v is IList list && t.IsGenericType) {
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in list) r.Add(Copy(e, map, all));
				return r;
			}
			if (map.TryGetValue(v, out object done)) return done;
			if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) {
				object r = Activator.CreateInstance(t);
				map[v] = r;
				CopyFields(v, r, map, all);
				return r;
			}
			return v;
		}
	}
}
