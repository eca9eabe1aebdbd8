// Stand-in for UnityEngine.Screen and UnityEngine.SleepTimeout: an 800x1280 portrait screen at 160 dpi.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 1280;
		public static float dpi { get { return 160f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>
		/// The fullscreen argument is ignored here, unlike Unity, which applies it.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
