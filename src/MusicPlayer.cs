/*
 * Keeps one music player alive across scenes. The first instance becomes Instance, detaches itself
 * and survives scene loads; any later copy destroys itself. On each new scene the mode becomes
 * Menu if NMenu.Instance exists and Game otherwise. A change of mode calls Play. If a track is
 * running, Play only stops it. A new random clip for the current mode is spawned from TrackPrefab
 * only once current_track is null, as it is after OnTrackEnd.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

	public static MusicPlayer Instance;

	[System.ObsoleteAttribute("Use UserSettings.MusicEnabled instead")]
	public static bool IsAvailable { get { return UserSettings.MusicEnabled; } }

	[System.ObsoleteAttribute("Use UserSettings.MusicEnabled instead")]
	public static bool Enabled { get { return UserSettings.MusicEnabled; } }

	public GameObject TrackPrefab;

	public float Volume = 1;
	
#region DEBUG

	public bool DebugMode;

	public bool CustomMode;
	public bool OnEndStop;
	public bool OnPauseWait;

#endregion

	#region private fields

	private List<AudioClip> all_music;
	private List<AudioClip> menu_music;
	private List<AudioClip> game_music;

	private enum MusicMode
	{
		None,
		Menu,
		Game,
	}
	
	private MusicMode mode;

	private CustomMusicSource current_track;

	#endregion

	void Awake()
	{
		if (Instance == null)
		{
			Init();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Init()
	{
		Instance = this;
		// DontDestroyOnLoad works only on root objects, so the player is unparented first.
		transform.parent = null;
		DontDestroyOnLoad(this);

		LoadSounds();

		mode = MusicMode.Menu;
		
		AMEvents.AMEvents.NewSceneEvent += HandleNewSceneEvent;
	}


	void HandleNewSceneEvent()
	{
		// Scene index 0 is skipped, so the mode and the track carry over unchanged.
		if (Application.loadedLevel == 0)
		{
			return;
		}

		MusicMode prev = mode;

		if ((NMenu.Instance) != null)
		{
			mode = MusicMode.Menu;
		}
		else
		{
			mode = MusicMode.Game;
		}

		// Moving between two game scenes keeps the current track playing.
		if (mode != prev)
		{
			Play();
		}
	}

	void HandleStartEvent()
	{
		if (DebugMode)
		{
			CDebug.Log("MP: Start Event");
		}

		if (current_track == null || (current_track.GetComponent<AudioSource>()).isPlaying == false)
		{
			if (DebugMode)
			{
				CDebug.Log("MP: Need to Play");
			}
			
			Play();
		}
	}

	void Start()
	{
		if (!CustomMode)
		{
			Play();
		}
	}

	public void Play(AudioClip clip)
	{
		if (current_track != null)
			current_track.Stop();
		PlayClip(clip);
	}

	void Play()
	{
		if (DebugMode)
		{
			CDebug.Log("MP: Try to Play");
		}

		// With OnEndStop set, music is neither started nor stopped while NGameMenu shows Win or
		// Loss.
		if (OnEndStop && (NGameMenu.Instance != null))
		{
			if ((NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win) || (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Loss))
			{
				if (DebugMode)
				{
					CDebug.Log("MP: Play return");
				}

				return;
			}
		}

		if (current_track != null)
		{
			if (DebugMode)
			{
				CDebug.Log("MP: Stop current track");
			}

			current_track.Stop();
		}
		else
		{
			AudioClip clip = GetClip();

			if (DebugMode)
			{
				if (clip)
				{
					CDebug.Log("MP: Play track: " + clip.name);
				}
				else
				{
					CDebug.Log("MP: Nothing to play");
				}
			}

			if (clip)
			{
				PlayClip(clip);
			}
		}
	}

	void PlayClip(AudioClip clip)
	{
		GameObject tr = Instantiate(TrackPrefab, transform.position, transform.rotation) as GameObject;
		tr.transform.parent = transform;
		tr.name = clip.name;
		current_track = tr.GetComponent<CustomMusicSource>();
		current_track.Clip = clip;
		// The two factors multiply: Volume 0.8 with MusicVolume 0.5 gives a MaxVolume of 0.4.
		current_track.MaxVolume = Volume * UserSettings.MusicVolume;
	}

	AudioClip GetClip()
	{
		// The whole Music folder is used only when both subfolders are empty or the mode is None.
		// If only one subfolder has clips, the other mode gets null and plays nothing.
		if (game_music.Count > 0 || menu_music.Count > 0)
		{
			if (mode == MusicMode.Menu)
			{
				return GetRandomClip(menu_music);
			}
			else if (mode == MusicMode.Game)
			{
				return GetRandomClip(game_music);
			}
			else // unknown
			{
				return GetRandomClip(all_music);
			}
		}
		else
		{
			return GetRandomClip(all_music);
		}
	}

	private AudioClip GetRandomClip(List<AudioClip> clips)
	{
		if (clips.Count > 0)
		{
			// The upper bound is excluded, so with 3 clips the index is 0, 1 or 2.
			int index = Random.Range(0, clips.Count);
			return clips[index];
		}
		return null;
	}

	public void OnTrackEnd(CustomMusicSource source)
	{
		if (DebugMode)
		{
			CDebug.Log("MP: Track End Event");
		}
		// A track replaced by Play(clip) ends after the new one started: the new one stays.
		if (source != current_track)
			return;
		// Cleared first, so the following Play picks a fresh clip instead of stopping again.
		current_track = null;

		if (!CustomMode)
		{
			Play();
		}
	}

	void LoadSounds()
	{
		// Each list is filled only while it is still null. Each object is cast to AudioClip, so
		// these folders must hold only audio clips.
		if (all_music == null)
		{
			all_music = new List<AudioClip>();
			
			var sounds = Resources.LoadAll("Music");

			foreach (Object asset in sounds)
			{
				AudioClip clip = (AudioClip)asset;
				all_music.Add(clip);
			}
		}

		if (menu_music == null) 
		{
			menu_music = new List<AudioClip>();
			
			var sounds = Resources.LoadAll("Music/Menu");

			foreach (Object asset in sounds)
			{
				AudioClip clip = (AudioClip)asset;
				menu_music.Add(clip);
			}

		}

		if (game_music == null) 
		{
			game_music = new List<AudioClip>();
			
			var sounds = Resources.LoadAll("Music/Game");

			foreach (Object asset in sounds)
			{
				AudioClip clip = (AudioClip)asset;
				game_music.Add(clip);
			}
		}
	}
}
