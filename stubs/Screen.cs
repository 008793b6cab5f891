// Stand-in for the Unity engine (UnityEngine): Screen, Resolution.
// Plain replacement so the game's scripts build and run without Unity: there is no display; the screen is
// 1920 x 1080 (a phone held sideways) until SetResolution changes it, which is printed.
using System;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Screen
	{
		static Resolution current = new Resolution { width = 1920, height = 1080 };

		// Host-side, not Unity API: the screen back to its size at start (Host.Reset).
		internal static void Reset()
		{
			current = new Resolution { width = 1920, height = 1080 };
		}

		public static int width { get { return current.width; } }

		public static int height { get { return current.height; } }

		// On the game's target (Android) the screen takes the resolution set, so this is it.
		public static Resolution currentResolution { get { return current; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			current = new Resolution { width = width, height = height };
			Console.WriteLine("Screen.SetResolution: " + width + " x " + height + (fullscreen ? ", fullscreen" : ""));
		}
	}
}
