// Stand-in for the Unity engine (UnityEngine): Input and KeyCode.
// Plain replacement so the game's scripts build and run without Unity: the host sets the mouse
// button, keys and acceleration; a press or release is seen as "down"/"up" in the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		CapsLock = 301, RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public class Input {
		static readonly bool[] held = new bool[3], was = new bool[3], wanted = new bool[3];
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static Vector3 acceleration { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		public static bool GetKeyDown(string name) {
			return Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) && down.Contains(k);
		}

		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return held[button] && !was[button]; }
		public static bool GetMouseButtonUp(int button) { return !held[button] && was[button]; }

		// Host-side: the button state for the frames that follow.
		public static void SetMouseButton(int button, bool isHeld) { wanted[button] = isHeld; }

		// Host-side: a key pressed, seen by GetKeyDown in the next frame.
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		internal static void BeginFrame() {
			for (int i = 0; i < 3; i++) { was[i] = held[i]; held[i] = wanted[i]; }
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void EndFrame() { down.Clear(); }

		internal static void Reset() {
			Array.Clear(held, 0, 3); Array.Clear(was, 0, 3); Array.Clear(wanted, 0, 3);
			pressed.Clear(); down.Clear();
			acceleration = Vector3.zero;
		}
	}
}
