// Stand-in for UnityEngine.Time: simulated, deterministic clock. Each EngineLoop frame is 0.02 s of real time;
// scaled time advances by 0.02 x timeScale; FixedUpdate steps of fixedDeltaTime follow scaled time.
namespace UnityEngine
{
	public static class Time
	{
		internal const float c_fFrameTime = 0.02f;

		internal static double s_dTime, s_dFixedTime, s_dRealtime;
		internal static float s_fDeltaTime;
		internal static bool s_bInFixed;

		internal static double Now { get { return s_bInFixed ? s_dFixedTime : s_dTime; } }

		public static float time { get { return (float)Now; } }
		public static float deltaTime { get { return s_bInFixed ? fixedDeltaTime : s_fDeltaTime; } }
		public static float fixedTime { get { return (float)s_dFixedTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)s_dRealtime; } }
		public static int frameCount { get; private set; }

		internal static void BeginFrame()
		{
			frameCount++;
			s_dRealtime += c_fFrameTime;
			s_fDeltaTime = c_fFrameTime * timeScale;
			s_dTime += (double)c_fFrameTime * timeScale;
		}

		internal static void Reset()
		{
			s_dTime = s_dFixedTime = s_dRealtime = 0;
			s_fDeltaTime = 0;
			s_bInFixed = false;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
