// Host-side entry of the Unity stand-in (NOT part of Unity's API): what the Unity player does
// around the scripts. start/ and the tests build a scene through it, advance frames, and get
// the scene that Application.LoadLevel asks for.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Host {
		// Builds the named scene; called at the end of the frame in which Application.LoadLevel asked for it.
		public static Action<string> OnLoadLevel;
		// The last scene that Application.LoadLevel asked for.
		public static string loadedLevel;
		public static bool quitRequested;
		// Exceptions thrown by scripts during messages, as Unity would log them.
		public static readonly List<Exception> errors = new List<Exception>();
		static readonly List<Object> toDestroy = new List<Object>();
		static string pendingLevel;

		public static float frameStep { get { return Time.frameStep; } set { Time.frameStep = value; } }

		// A GameObject that stands for a prefab asset: its scripts don't run and lookups don't find it
		// until it is instantiated.
		public static GameObject Prefab(string name) {
			GameObject g = new GameObject(name, false);
			g.prefab = true;
			return g;
		}

		public static void Step() {
			Time.Advance();
			Input.BeginFrame();
			Lifecycle.Frame();
			DestroyPending();
			Input.EndFrame();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				DestroyAll();
				if (OnLoadLevel != null) OnLoadLevel(level);
			}
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }

		public static void Reset() {
			GameObject.all.Clear();
			Lifecycle.behaviours.Clear();
			toDestroy.Clear();
			errors.Clear();
			pendingLevel = null;
			loadedLevel = null;
			quitRequested = false;
			OnLoadLevel = null;
			Time.Reset();
			Screen.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Random.InitState(Random.DefaultSeed);
			Physics.Reset();
			UnityEngine.Advertisements.Advertisement.Reset();
			UnityEngine.Purchasing.UnityPurchasing.Reset();
			GooglePlayGames.PlayGamesPlatform.Reset();
		}

		internal static void LoadLevel(string name) { loadedLevel = name; pendingLevel = name; }

		internal static void Report(Exception e) {
			errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

		static void DestroyPending() {
			while (toDestroy.Count > 0) {
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		static void DestroyAll() {
			foreach (GameObject g in GameObject.All)
				if (!g.destroyed && g.transform._parent == null) DestroyNow(g);
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				Transform p = g.transform._parent;
				if (p != null) p.children.Remove(g.transform);
				DestroyTree(g);
			} else if (o is Component c && !(c is Transform)) {
				Lifecycle.Destroyed(c);
				c.go.components.Remove(c);
			}
		}

		static void DestroyTree(GameObject g) {
			foreach (Transform t in g.transform.children.ToArray()) DestroyTree(t.go);
			foreach (Component c in g.components.ToArray()) Lifecycle.Destroyed(c);
			g.destroyed = true;
			GameObject.all.Remove(g);
		}
	}
}
