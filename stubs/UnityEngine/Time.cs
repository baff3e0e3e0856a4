// Stand-in for UnityEngine.Time (engine not available here): frame times advanced by Engine.Frame.
// realtimeSinceStartup is the player's start-up time plus the sum of the real deltas given to the
// frames (not the wall clock), so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_UnscaledTime, s_Realtime;
		internal static float s_DeltaTime, s_UnscaledDeltaTime, s_SmoothDeltaTime;
		static float s_TimeScale = 1f, s_FixedDeltaTime = 0.02f;
		static int s_FrameCount;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledTime { get { return (float)s_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float smoothDeltaTime { get { return s_SmoothDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static int frameCount { get { return s_FrameCount; } }

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(float realDelta)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = realDelta;
			s_UnscaledTime += realDelta;
			s_Realtime += realDelta;
			s_DeltaTime = realDelta * s_TimeScale;
			s_Time += s_DeltaTime;
			s_SmoothDeltaTime = s_FrameCount == 1 ? s_DeltaTime : s_SmoothDeltaTime * 0.8f + s_DeltaTime * 0.2f;
		}

		// As in Unity, the clock is already past 0 at the first scene's Awake.
		const double StartupTime = 0.5;

		internal static void Reset()
		{
			s_Time = s_UnscaledTime = 0;
			s_Realtime = StartupTime;
			s_DeltaTime = s_UnscaledDeltaTime = s_SmoothDeltaTime = 0f;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_FrameCount = 0;
		}
	}
}
