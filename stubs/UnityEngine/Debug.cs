// Stand-in for UnityEngine.Debug (engine not available here): logs print to standard output
// (warnings and errors with a prefix) and reach Application.logMessageReceived; the Draw calls
// draw nothing.
using System;
using System.Text;

namespace UnityEngine
{
	public static class Debug
	{
		static int s_Depth;

		/// <summary>
		/// This is fixed at true here, while in Unity it is false in a player built without
		/// Development Build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		/// <summary>
		/// The context is ignored here, and log handlers get an empty stack trace, whereas Unity by
		/// default passes the calling script stack.
		/// </summary>
		public static void Log(object message) { Write(LogType.Log, message, ""); }
		public static void Log(object message, Object context) { Write(LogType.Log, message, ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, ""); }
		public static void LogError(object message) { Write(LogType.Error, message, ""); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, ""); }

		public static void LogException(Exception exception) { LogException(exception, null); }

		public static void LogException(Exception exception, Object context)
		{
			if (exception == null) return;
			// The stack without the reflection frames the engine's message calls add.
			StringBuilder stack = new StringBuilder();
			foreach (string line in (exception.StackTrace ?? "").Split('\n'))
				if (line.Trim().Length > 0 && line.IndexOf("System.Reflection.", StringComparison.Ordinal) < 0 && line.IndexOf("System.RuntimeMethodHandle", StringComparison.Ordinal) < 0)
					stack.Append(line.TrimEnd('\r')).Append('\n');
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, stack.ToString().TrimEnd('\n'));
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Log ? "" : "Error: ";
			Console.Out.WriteLine(prefix + text);
			if (stackTrace.Length > 0) Console.Out.WriteLine(stackTrace);
			if (s_Depth > 2) return;
			s_Depth++;
			try { Application.RaiseLog(text, stackTrace, type); }
			catch (Exception e) { Console.Out.WriteLine("Error: log handler failed: " + e.Message); }
			finally { s_Depth--; }
		}
	}
}
