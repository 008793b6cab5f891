// Stand-in for the Unity engine (UnityEngine): Application, RuntimePlatform, Debug.
// Plain replacement so the game's scripts build and run without Unity: the platform is Android
// (the game's target); OpenURL and Quit are printed, not run; logs go to standard output.
using System;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public class Application {
		// The data folder: the environment variable GAME_DATA, else "data" under the working directory.
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
				path = Path.GetFullPath(path);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name) { Host.LoadLevel(name); }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit() { Console.WriteLine("Application.Quit"); Host.quitRequested = true; }
	}

	public class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
