// Stand-in for the publisher SDK's level loader (SDK not available here): loads scenes through the
// engine; no ad is shown on the way, so the game never has to pause when a level arrives.
using UnityEngine.SceneManagement;

public static class CustomLevelLoader
{
	// True while the application is paused (the SDK's pause event sets it, its resume clears it).
	public static bool AppPause { get; set; }

	// Set when something shown during the load asks the new level to start paused (NGameMenu reads and clears it).
	public static bool NeedPause { get; set; }

	public static void LoadLevel(string name)
	{
		SceneManager.LoadScene(name);
	}

	public static void LoadLevel(int index)
	{
		SceneManager.LoadScene(index);
	}
}
