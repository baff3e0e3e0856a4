// Stand-in for UnityEngine's Application, Screen and SleepTimeout (engine not available here): a
// Linux player on a local network with a fixed 1280x720 screen; the level API forwards to the scenes
// registered with Engine; OpenURL prints the address, Quit sends OnApplicationQuit and sets Engine.QuitRequested.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
		}

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static int loadedLevel { get { return Engine.s_ActiveScene; } }
		public static string loadedLevelName { get { return Engine.SceneName(Engine.s_ActiveScene); } }
		public static int levelCount { get { return Engine.SceneCount; } }

		public static void LoadLevel(string name) { Engine.QueueLoad(Engine.SceneIndex(name), name); }
		public static void LoadLevel(int index) { Engine.QueueLoad(index, index.ToString()); }

		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return levelIndex >= 0 && levelIndex < Engine.SceneCount; }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return Engine.SceneIndex(levelName) >= 0; }

		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }

		public static void Quit() { Engine.Quit(); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
