// Stand-in for UnityEngine.Debug: each log is one line on standard output ("Warning: "/"Error: " prefixes);
// Break and the debug lines do nothing; isDebugBuild is a player option (off by default).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Read-only in Unity, true in its editor; false here until set.
		/// </summary>
		public static bool isDebugBuild { get; set; }

		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }

		// One line: type, message and the first stack frame.
		public static void LogException(Exception exception)
		{
			string strFrame = exception.StackTrace == null ? "" : " " + exception.StackTrace.Split('\n')[0].Trim();
			LogError(exception.GetType().Name + ": " + exception.Message + strFrame);
		}

		public static void Break() { }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
