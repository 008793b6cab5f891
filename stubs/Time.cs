// Stand-in for the Unity engine (UnityEngine): Time.
// Plain replacement so the game's scripts build and run without Unity: each frame is a fixed
// step (host-set); deltaTime is that step times timeScale.
namespace UnityEngine {
	public class Time {
		internal static float frameStep = 1f / 60f;
		static float _timeScale = 1;

		public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;

		internal static void Advance() {
			unscaledDeltaTime = frameStep;
			deltaTime = System.Math.Min(frameStep, maximumDeltaTime) * _timeScale;
			time += deltaTime;
			unscaledTime += frameStep;
			frameCount++;
		}

		internal static void Reset() {
			_timeScale = 1;
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
		}
	}
}
