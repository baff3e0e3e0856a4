/*
 * Plays a sound effect through the attached AudioSource, scaled by the player's sound volume,
 * optionally after a delay, and optionally picking a random clip from LoopSounds on every cycle.
 * Start caches the source and subscribes to UserSettings events, then either schedules
 * Play_Internal or leaves the source disabled until Play is called. Update polls the game menu
 * every frame: a pause, loss or win state pauses playback. Once the menu state returns to Normal,
 * playback goes on only if Pause found the source playing or a loop cycle pending.
 */
using System;
using UnityEngine;
using AMEvents;

[RequireComponent(typeof(AudioSource))]
public class CustomAudioSource : MonoBehaviour 
{
	AudioSource source;
	public float DelayedStart = 0f;
	public bool AutoPlay;
	public bool DestroyOnEnd=false;
	public bool ForceSpartialBlend=true;
	public bool MuteOnPause=true;
    public bool MuteOnEnd = true;

    /// <summary>
    /// Inspector volume captured in Start; volume changes multiply this value rather than the
    /// current volume, so repeated changes don't compound.
    /// </summary>
    float preferredVolume;



	[Header ("Loop")]
	public bool CustomLoop;
	public float LoopInterval;
	public AudioClip[] LoopSounds;


	bool needToContinue;

	// Use this for initialization
	void Start () 
	{
		source = GetComponent<AudioSource>();

        if (source)
        {
            preferredVolume = source.volume;

            if (ForceSpartialBlend)
            {
                source.spatialBlend = 1f;
            }

            Subscribe();
            HandleSoundVolumeChanged();

            if (AutoPlay)
            {
                if (DelayedStart > 0)
                {
                    source.enabled = false;
                    // The source stays disabled until the delayed Play_Internal runs, so nothing
                    // is heard early.
                    Invoke("Play_Internal", DelayedStart);
                }
                else
                    Play_Internal();
            }
            else
            {
                source.enabled = false;
            }
        }
        else
            Destroy(this);
	}

    void OnEnable()
    {
        if (source)
            Subscribe();
    }

    void OnDisable()
    {
        Unsubscribe();
    }

    void Subscribe()
    {
        UserSettings.SoundVolumeChanged += HandleSoundVolumeChanged;
        UserSettings.SoundChanged += HandleSoundChanged;
    }

    void HandleSoundVolumeChanged()
    {
        source.volume = preferredVolume * UserSettings.SoundVolume;
    }

    void Unsubscribe()
    {
        UserSettings.SoundChanged -= HandleSoundChanged;
        UserSettings.SoundVolumeChanged -= HandleSoundVolumeChanged;
    }

    void HandleSoundChanged()
    {
        source.enabled = UserSettings.SoundEnabled;
    }

	// Update is called once per frame
	void Update () 
	{
		if (NGameMenu.Instance != null)
			if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Normal) {
				if (MuteOnPause && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause || MuteOnEnd && (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Loss || NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win)) 
					Pause();
			} else 
				if (needToContinue)
					Resume();
	}

	public void Play () 
	{
		if (DelayedStart > 0)
			Invoke ("Play_Internal",DelayedStart);
		else
			Play_Internal ();
	}

	void Play_Internal () 
	{
		if (UserSettings.SoundEnabled) 
		{
			if (CustomLoop && LoopSounds.Length > 0) 
			{
				source.clip = LoopSounds[UnityEngine.Random.Range(0, LoopSounds.Length)];
			}
			source.enabled = true;
			source.Play();
		}
		else
		{
			source.enabled = false;
		}

		if (CustomLoop) 
		{
			// Rescheduling goes through Play, which applies DelayedStart again: with LoopInterval
			// 2 and DelayedStart 0.5, starts are 2.5 seconds apart.
			Invoke ("Play",LoopInterval);
		} 
		else if (DestroyOnEnd)
			Destroy(gameObject,source.clip.length + 1);
	}

	public void Stop () 
	{
		CancelInvoke ("Play");
		if (!source)
			source = GetComponent<AudioSource>();
		source.Stop ();
		if (DestroyOnEnd)
			Destroy (gameObject);
	}

	public void Pause () 
	{
		// Cancels the pending loop cycle so the timer can't restart a paused sound.
		bool loopPending = IsInvoking ("Play");
		CancelInvoke ("Play");
		if (!source)
			source = GetComponent<AudioSource>();

		if(source.isPlaying || loopPending){
			// Set only when something was actually playing or a loop cycle was pending, so Resume
			// won't start a source that was idle.
			needToContinue = true;
		}

		source.Pause ();
	}

	public void Resume () 
	{
		if (!source)
			source = GetComponent<AudioSource>();

		if (needToContinue) {
			needToContinue = false;
			// Goes on from where the sound stopped; the loop's next cycle is scheduled again.
			source.UnPause ();
			if (CustomLoop)
				Invoke ("Play", LoopInterval);
		}
	}
}
