/*
 * Plays one music clip on the attached AudioSource as a non-spatial track, fading in at start and
 * out before the clip ends. When playback stops it notifies MusicPlayer through OnTrackEnd and
 * destroys its GameObject. Volume follows UserSettings.MusicVolume times
 * MusicPlayer.Instance.Volume. Wait marks a held track: Pause silences it while the source keeps
 * running and records wait_time, and Resume or ForceResume jump back there. Fades run through an
 * AudioFader that SetFader adds or replaces, and Stop sets stop, blocking later pause and resume,
 * before fading out.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CustomMusicSource : MonoBehaviour 
{
    public bool Fade = true;
    public bool DestroyOnEnd = true;

	public bool DebugMode = false;

    public AudioClip Clip;

    public float MaxVolume = 1f;

    /// <summary>
    /// While true, the track is held silent and Update won't treat a stopped source as finished.
    /// </summary>
    public bool Wait;

    public float FadeTime = 1.5f;

    /// <summary>
    /// Playhead to return to on resume; with fading it is set past the pause point because audio
    /// keeps running during the fade-out: paused at 30 s with FadeTime 1.5, it resumes at 31.5 s
    /// (at the clip's end at the latest).
    /// </summary>
    float wait_time;



    AudioSource s;
    AudioFader fader;
    bool stop = false;
    // Use this for initialization
    void Start()
    {
        SetSource();
        if(MusicPlayer.Instance)
            HandleMusicVolumeChanged();
        SetStartFade();
        UserSettings.MusicChanged += HandleMusicChanged;
        UserSettings.MusicVolumeChanged += HandleMusicVolumeChanged;

        if(MusicPlayer.Instance)
        {
            if (!UserSettings.MusicEnabled)
            {
                if (fader)
                    Destroy(fader);
                // With music off at start, the fade-in is dropped and the track plays silently as
                // waiting; wait_time is still 0, so a later ForceResume starts from the beginning.
                s.volume = 0;
                Wait = true;
            }
            if(MusicPlayer.Instance.OnPauseWait)
            {
                AMEvents.AMEvents.PauseEvent += HandlePauseEvent;
                AMEvents.AMEvents.ResumeEvent += HandleResumeEvent;
            }
        }
        s.Play();
    }
    
    void HandleMusicVolumeChanged()
    {
        // MaxVolume is overwritten here, so its inspector value is replaced: MusicVolume 0.8 and
        // player Volume 0.5 give 0.4.
        s.volume = MaxVolume = UserSettings.MusicVolume*MusicPlayer.Instance.Volume;
    }

    void OnDestroy()
    {
		if(DebugMode)
			CDebug.Log("CMS "+name+": OnDestroy");
        UserSettings.MusicChanged -= HandleMusicChanged;
        UserSettings.MusicVolumeChanged -= HandleMusicVolumeChanged;

        if(MusicPlayer.Instance && MusicPlayer.Instance.OnPauseWait)
        {
            AMEvents.AMEvents.PauseEvent -= HandlePauseEvent;
            AMEvents.AMEvents.ResumeEvent -= HandleResumeEvent;
        }
    }

    void HandlePauseEvent()
    {
		if(DebugMode)
			CDebug.Log("CMS "+name+": PauseEvent");
		// Pauses only while the menu is in its Pause state and the track isn't already held.
		if (NGameMenu.Instance != null && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause && !Wait)
		    Pause();
    }

    void HandleResumeEvent()
    {
		if(DebugMode)
			CDebug.Log("CMS "+name+": ResumeEvent");
		if (NGameMenu.Instance != null)
		{
			if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
			{
			    s.volume = MaxVolume = UserSettings.MusicVolume*MusicPlayer.Instance.Volume;
			    if(Wait)
			        Resume();
			}
		}
		else
		    Resume();
    }

    void HandleEndEvent()
    {
		if(DebugMode)
			CDebug.Log("CMS "+name+": EndEvent");
		if (NGameMenu.Instance != null)
			Stop();
    }

    void HandleMusicChanged()
    {
		if(DebugMode)
			CDebug.Log("CMS "+name+": MusicChangeEvent");
		if (UserSettings.MusicEnabled)
        {
            if (Wait)
                ForceResume();
        }
        else
            if (!Wait)
                Pause();
    }

    void SetSource()
    {
        s = GetComponent<AudioSource>();
        s.clip = Clip;
        if (s != null)
            s.spatialBlend = 0;
    }

    void SetStartFade()
    {
		if(DebugMode)
			CDebug.Log("CMS "+name+": Start Fade "+name);
        if (Fade)
            SetFader(0, MaxVolume);
        else
            s.volume = MaxVolume;
           
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!fader)
        {
            // Begins the end fade FadeTime seconds before the clip ends, at 118.5 s for a 120 s
            // clip with FadeTime 1.5; it is skipped while any fader is attached.
            if (s.time > Clip.length - (Fade ? FadeTime : 0))
            {
                SetEndFade();
               
            }
        }

        // A stopped source that isn't held means the end fade or a stop has finished.
        if (!s.isPlaying && !Wait)
        {
			if(DebugMode)
				CDebug.Log("CMS "+name+": End play "+name);
            if (MusicPlayer.Instance)
            {
                MusicPlayer.Instance.OnTrackEnd(this);
            }
            Destroy(gameObject);
        }

		// While NMenu.Instance exists, volume is reapplied from settings every frame, unless the
		// track is held or fading.
		if (NMenu.Instance && !Wait && !fader)
			s.volume = MaxVolume = UserSettings.MusicVolume*MusicPlayer.Instance.Volume;
    }

    void SetEndFade()
    {
		if(DebugMode)
			CDebug.Log("CMS "+name+": End Fade "+name);
		if (Fade)
			SetFader(s.volume, 0, true);
		else
        {
            s.volume = 0;
			s.Stop();
        }
    }

    void SetFader(float from, float to, bool stop = false)
    {
        if (fader)
            Destroy(fader);

        // Equal endpoints add no fader and only apply the optional stop, for example an end fade
        // that starts at zero volume.
        if (from == to)
        {
            if(stop)
                s.Stop();
            return;
        }
		if(DebugMode)
			CDebug.Log("CMS "+name+": Start fade from " + from + " to " + to+" stop = "+stop);
        fader = gameObject.AddComponent<AudioFader>();
        fader.From = from;
        fader.To = to;
        fader.FadeTime = FadeTime;
        fader.StopOnEnd = stop;

    }

    void Pause()
    {
        if (stop)
            return;
		if(DebugMode)
			CDebug.Log("CMS "+name+": Pause "+name);

		if (Fade)
		{
            SetFader(s.volume, 0, false);
            wait_time = Mathf.Min(s.time + FadeTime, Clip.length);
		}
		else
        {
            s.volume = 0;
            wait_time = s.time;
        }
		Wait = true;
    }

    void Resume()
    {
        if (stop)
            return;
		if(DebugMode)
			CDebug.Log("CMS "+name+": Resume "+name);

        if (Fade)
            SetFader(0, MaxVolume, false);
        else
            s.volume = MaxVolume;
        // Jumps to the recorded playhead while fading back in.
        s.time = wait_time;
        Wait = false; 
    }

    void ForceResume()
    {
        if (stop)
            return;
		if(DebugMode)
			CDebug.Log("CMS "+name+": ForceResume "+name);
        // Unlike Resume, restores full volume at once without a fade.
        s.volume = MaxVolume;
        s.time = wait_time;
        Wait = false;
    }


    public void Stop()
    {
        Wait = false;
        // Set before the end fade so later Pause and Resume calls are ignored.
        stop = true;
		if(DebugMode)
			CDebug.Log("CMS "+name+": Stop");
        SetEndFade();
    }
}
