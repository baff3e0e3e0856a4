// Stand-in for the publisher SDK's event and ad hub (SDK not available here): app and scene events,
// and a plain ad stand-in that is always ready, prints when an interstitial shows and fetches nothing.
using System;
using UnityEngine;

namespace AMEvents
{
	public static class AMEvents
	{
		public static event Action PauseEvent;
		public static event Action ResumeEvent;

		static Action newScene;

		// Raised after each scene load (the engine's SceneLoaded hook, attached on the first subscriber).
		public static event Action NewSceneEvent
		{
			add
			{
				Engine.SceneLoaded -= OnSceneLoaded;
				Engine.SceneLoaded += OnSceneLoaded;
				newScene += value;
			}
			remove { newScene -= value; }
		}

		static void OnSceneLoaded()
		{
			if (newScene != null)
				newScene();
		}

		// The application went to the background (true) or came back (false). Nothing calls this on its
		// own: the host does, as a device would.
		public static void OnApplicationPause(bool paused)
		{
			CustomLevelLoader.AppPause = paused;
			if (paused)
			{
				if (PauseEvent != null)
					PauseEvent();
			}
			else
			{
				if (ResumeEvent != null)
					ResumeEvent();
			}
		}
	}

	public static class Ad
	{
		public static event Action CrossClicked;

		static bool crossEnabled = true;

		public static void EnableCross(bool value)
		{
			crossEnabled = value;
		}

		public static class Banner
		{
			static bool disabled;

			public static bool IsAdDisabled()
			{
				return disabled;
			}

			public static void DisableAd()
			{
				disabled = true;
			}
		}

		public static class Interstitial
		{
			public static event Action Impression;
			public static event Action Closed;

			public static bool IsReady()
			{
				return true;
			}

			public static void Show()
			{
				Console.WriteLine("Ad: interstitial shown");
				if (Impression != null)
					Impression();
				if (Closed != null)
					Closed();
			}
		}
	}
}
