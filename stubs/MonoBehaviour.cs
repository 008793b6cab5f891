// Stand-in for the Unity engine (UnityEngine): MonoBehaviour and the messages that Unity sends
// by name (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter...).
// Plain replacement so the game's scripts build and run without Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started, enableSent;

		public static void print(object message) { Debug.Log(message); }

		// Sends a message by name to every live script on the object, as Unity's messaging does.
		internal static void SendMessageInternal(GameObject go, string method, object arg) {
			// Disabled scripts are skipped in this stub, unlike Unity, which also sends
			// OnTriggerEnter and SendMessage to disabled scripts.
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && go.activeInHierarchy)
					Lifecycle.Call(mb, method, arg);
		}
	}

	internal static class Lifecycle {
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Find(Type type, string name) {
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				if (found != null) break;
			}
			methods[(type, name)] = found;
			return found;
		}

		internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name) != null; }

		internal static void Call(MonoBehaviour mb, string name, object arg = null) {
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return;
			try {
				// The return value is dropped, so a Start that returns IEnumerator only creates
				// its iterator and its body never runs, unlike Unity, which runs such a Start as a
				// coroutine.
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Host.Report(e.InnerException ?? e);
			}
		}

		internal static void Attach(GameObject go, Component c, bool live) {
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) {
				behaviours.Add(mb);
				if (live && go.activeInHierarchy) Wake(mb);
			}
		}

		static void Wake(MonoBehaviour mb) {
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Enable(mb);
		}

		internal static void Enable(MonoBehaviour mb) {
			if (mb.enableSent) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			mb.enableSent = true;
			Call(mb, "OnEnable");
		}

		internal static void Disable(MonoBehaviour mb) {
			if (!mb.enableSent) return;
			mb.enableSent = false;
			Call(mb, "OnDisable");
		}

		// Called after an object's own or inherited activation may have changed.
		internal static void ActivationChanged(GameObject go, bool was) {
			bool now = go.activeInHierarchy;
			if (now == was) return;
			Walk(go, now);
		}

		static void Walk(GameObject go, bool now) {
			if (go.activeInHierarchy != now) return;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour mb) || mb.destroyed || go.activeInHierarchy != now) continue;
				if (now) Wake(mb);
				else Disable(mb);
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.go.activeSelf) Walk(t.go, now);
		}

		internal static bool Live(MonoBehaviour mb) {
			return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy;
		}

		internal static void Frame() {
			MonoBehaviour[] snapshot = behaviours.ToArray();
			foreach (MonoBehaviour mb in snapshot) Begin(mb);
			// Physics moves once per frame by the frame's deltaTime and no FixedUpdate is sent,
			// unlike Unity, which steps physics and sends FixedUpdate on a fixed timestep, zero or
			// more times a frame.
			Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour mb in snapshot) {
				if (!Live(mb)) continue;
				Begin(mb);
				Call(mb, "Update");
			}
			foreach (MonoBehaviour mb in snapshot)
				if (mb.started && Live(mb)) Call(mb, "LateUpdate");
		}

		static void Begin(MonoBehaviour mb) {
			if (mb.started || !Live(mb)) return;
			mb.started = true;
			Call(mb, "Start");
		}

		internal static void Destroyed(Component c) {
			if (c is MonoBehaviour mb) {
				if (mb.go.activeInHierarchy) Disable(mb);
				if (mb.awoken) Call(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}
	}

	// Fills the fields that Unity's serializer would fill on a new component.
	internal static class Serializer {
		internal static bool Serialized(FieldInfo f) {
			if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static IEnumerable<FieldInfo> Fields(Type type, bool all) {
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all ? !f.IsNotSerialized && !f.IsInitOnly : Serialized(f)) yield return f;
		}

		internal static bool Fillable(Type t) {
			if (t.IsArray || t == typeof(string) || t == typeof(AnimationCurve)) return true;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
			return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		internal static void Fill(object o, int depth = 0) {
			if (depth > 7 || o.GetType().Assembly == typeof(Object).Assembly && o is Component) return;
			foreach (FieldInfo f in Fields(o.GetType(), false)) {
				if (f.GetValue(o) != null || !Fillable(f.FieldType)) continue;
				object v;
				if (f.FieldType.IsArray) v = Array.CreateInstance(f.FieldType.GetElementType(), 0);
				else if (f.FieldType == typeof(string)) v = "";
				else if (f.FieldType == typeof(AnimationCurve)) v = new AnimationCurve();
				else {
					v = Activator.CreateInstance(f.FieldType);
					if (!f.FieldType.IsGenericType) Fill(v, depth + 1);
				}
				f.SetValue(o, v);
			}
		}
	}
}
