// Stands in for the Unity engine: UnityEngine.Time, following the frame loop's fixed step.
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;
		internal static float s_LevelLoadTime;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad => time - s_LevelLoadTime;
		/// <summary>
		/// Unity smooths this value over recent frames, but this stub returns the raw deltaTime.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float fixedTime => time;
		// FixedUpdate and the physics step run once per frame.
		public static float fixedDeltaTime => EngineLoop.FrameTime;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int frameCount { get; private set; }
		public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = EngineLoop.FrameTime * s_TimeScale;
			time += deltaTime;
			unscaledDeltaTime = EngineLoop.FrameTime;
			unscaledTime += EngineLoop.FrameTime;
			// In this stub realtimeSinceStartup grows by the fixed frame time, not by wall-clock
			// time as in Unity.
			realtimeSinceStartup += EngineLoop.FrameTime;
		}
		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = s_LevelLoadTime = 0f;
			frameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
