/*
 * Binds two NGUI sliders and two pairs of on/off icons to the player's music and sound settings.
 * Start loads the saved volumes into the sliders and shows the on icon for any volume above zero.
 * The slider callbacks save the volume and mark the channel enabled only when it is positive. The
 * icon buttons toggle mute and remember the last slider value so they can restore it.
 */
using UnityEngine;

public class GameSettingPanel : MonoBehaviour 
{
	public GameObject SoundEnable;
	public GameObject SoundDisable;
	public GameObject MusicEnable;
	public GameObject MusicDisable;
	public UISlider Music;
	public UISlider Sound;
	
	/// <summary>
	/// Starts at the saved volume (0.5 when it is zero, so unmute brings sound back); slider 0.6,
	/// mute, unmute gives 0.6 again.
	/// </summary>
	float prevValueMus;
	float prevValueSound;

	void Start()
	{
		Music.value = UserSettings.MusicVolume;
		Sound.value = UserSettings.SoundVolume;
		
		prevValueMus = Music.value > 0 ? Music.value : 0.5f;
		prevValueSound = Sound.value > 0 ? Sound.value : 0.5f;
		
		
		if (Music.value > 0)
		{
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
		}
		else 
		{
			MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
		}
		
		if (Sound.value > 0)
		{
			SoundEnable.SetActive(true);
			SoundDisable.SetActive(false);
		}
		else 
		{
			SoundEnable.SetActive(false);
			SoundDisable.SetActive(true);
		}
		Music.ForceUpdate();
		Sound.ForceUpdate();
	}
	
	void Update () 
	{
	}
	
	public void SetSoundVolume()
	{
			UserSettings.SetSoundVolume(Sound.value);

        // Zero volume counts as disabled.
        if(Sound.value > 0)
                {
                    UserSettings.SetSoundEnabled(true);
                    SoundEnable.SetActive(true);
					SoundDisable.SetActive(false);
                }
                else
                {
                    UserSettings.SetSoundEnabled(false);
                    SoundEnable.SetActive(false);
					SoundDisable.SetActive(true);
                }
		
	}
	
	public void SetMusicVolume()
	{
			UserSettings.SetMusicVolume(Music.value);
        if(Music.value > 0)
        {
            UserSettings.SetMusicEnabled(true);
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
        }
        else
        {
            UserSettings.SetMusicEnabled(false);
            MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
            }
		
	}
	
	public void SoundButtonClick()
	{
		// The on icon's active state serves as the current toggle state.
		if (SoundEnable.activeSelf)
		{
			prevValueSound = Sound.value;
			UserSettings.SetSoundVolume(0);
			SoundEnable.SetActive(false);
			SoundDisable.SetActive(true);
			Sound.value = 0;
		}
		else 
		{
			
			UserSettings.SetSoundVolume(prevValueSound);
			SoundEnable.SetActive(true);
			SoundDisable.SetActive(false);
			Sound.value = prevValueSound;
			Sound.ForceUpdate();
		}
	}
	
	public void MusicButtonClick()
	{
		if (MusicEnable.activeSelf)
		{
			prevValueMus = Music.value;
			UserSettings.SetMusicVolume(0);
			MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
			Music.value = 0;
		}
		else
		{
			
			UserSettings.SetMusicVolume(prevValueMus);
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
			Music.value = prevValueMus;
			Music.ForceUpdate();
		}
	}
}
