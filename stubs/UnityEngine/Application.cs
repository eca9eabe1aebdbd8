// Stand-in for UnityEngine.Application: a Windows (mouse/keyboard) player in English. Scene loads go to EngineLoop
// (applied at the end of the frame); Quit asks the loop to stop; OpenURL and CaptureScreenshot are logged.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		Android = 11
	}

	public enum SystemLanguage
	{
		Arabic,
		Chinese,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish,
		Turkish
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, null); }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.RequestLoad(levelName, op);
			return op;
		}

		public static void Quit() { EngineLoop.Quit(); }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot: " + filename); }
	}
}
