// Stand-in for the Unity engine: UnityEngine.Time, advanced by the player loop (Player.Step).
namespace UnityEngine
{
	public static class Time
	{
		static float s_time, s_deltaTime, s_unscaledTime, s_unscaledDeltaTime;
		static int s_frameCount;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return PlayerLoop.s_inFixedUpdate ? fixedDeltaTime : s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return s_frameCount; } }
		// wall time of the player, frame by frame (FrameTime per frame; Player.Realtime keeps it to the clock)
		public static float realtimeSinceStartup { get { return s_unscaledTime; } }
		public static float unscaledTime { get { return s_unscaledTime; } }

		internal static void Advance(float frameTime)
		{
			s_frameCount++;
			s_unscaledDeltaTime = frameTime;
			s_unscaledTime += frameTime;
			s_deltaTime = frameTime * timeScale;
			s_time += s_deltaTime;
		}

		internal static void Reset()
		{
			s_time = s_deltaTime = s_unscaledTime = s_unscaledDeltaTime = 0f;
			s_frameCount = 0;
			timeScale = 1f;
		}
	}
}
