// Stand-in for the publisher SDK's user settings (SDK not available here): sound and music on/off and
// volumes, kept in PlayerPrefs (defaults: on, volume 1); each setter saves and raises its event.
using System;
using UnityEngine;

public static class UserSettings
{
	const string SoundEnabledKey = "SoundEnabled";
	const string MusicEnabledKey = "MusicEnabled";
	const string SoundVolumeKey = "SoundVolume";
	const string MusicVolumeKey = "MusicVolume";

	public static event Action SoundChanged;
	public static event Action MusicChanged;
	public static event Action SoundVolumeChanged;
	public static event Action MusicVolumeChanged;

	// Read straight from PlayerPrefs each time, so they always match what is saved.
	public static bool SoundEnabled { get { return PlayerPrefs.GetInt(SoundEnabledKey, 1) != 0; } }
	public static bool MusicEnabled { get { return PlayerPrefs.GetInt(MusicEnabledKey, 1) != 0; } }
	public static float SoundVolume { get { return PlayerPrefs.GetFloat(SoundVolumeKey, 1f); } }
	public static float MusicVolume { get { return PlayerPrefs.GetFloat(MusicVolumeKey, 1f); } }

	// The values are read from PlayerPrefs on every get, so there is nothing to load here.
	public static void ReadPrefs()
	{
	}

	public static void SetSoundEnabled(bool value)
	{
		PlayerPrefs.SetInt(SoundEnabledKey, value ? 1 : 0);
		PlayerPrefs.Save();
		if (SoundChanged != null)
			SoundChanged();
	}

	public static void SetMusicEnabled(bool value)
	{
		PlayerPrefs.SetInt(MusicEnabledKey, value ? 1 : 0);
		PlayerPrefs.Save();
		if (MusicChanged != null)
			MusicChanged();
	}

	public static void SetSoundVolume(float value)
	{
		PlayerPrefs.SetFloat(SoundVolumeKey, value);
		PlayerPrefs.Save();
		if (SoundVolumeChanged != null)
			SoundVolumeChanged();
	}

	public static void SetMusicVolume(float value)
	{
		PlayerPrefs.SetFloat(MusicVolumeKey, value);
		PlayerPrefs.Save();
		if (MusicVolumeChanged != null)
			MusicVolumeChanged();
	}
}
