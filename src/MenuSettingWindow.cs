/*
 * Settings window for music and sound volume. Every setter writes the value through SettingsSound
 * and UserSettings, moves the slider to match, and tints the toggle button full green when the
 * value is above zero or half-transparent green at zero. Opening the window reloads both values
 * from StaticData, and closing it saves the settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSettingWindow : WindowsGame {
		public Button Music, Sound;
		public Slider MusicSlider, SoundSlider;

		private Color enabColor = new Color (1f, 1f, 1f, 1f), disabColor = new Color (1f, 1f, 1f, 0.5f);
		private Color enabColor1 = new Color (0f, 1f, 0f, 1f), disabColor1 = new Color (0f, 1f, 0f, 0.5f);

		public override void CloseWindows (){
				base.CloseWindows ();
                // Settings are saved after the fade-out starts, so values changed while the window
                // was open are kept.
                SavesController.current.SaveSettings();
		}

		public void setMusicValue (float value){
				SettingsSound.setMusicValue (value);
				MusicSlider.value = value;
				// Any value above zero counts as on. Only an exact 0 gets the dimmed tint.
				Music.image.color = value > 0 ? enabColor1 : disabColor1;
            UserSettings.SetMusicVolume(value);
		}

		public void setSoundValue (float value){
				SettingsSound.setSoundValue (value);
				SoundSlider.value = value;
				Sound.image.color = value > 0 ? enabColor1 : disabColor1;
            UserSettings.SetSoundVolume(value);
		}

		public void FastMusicChange (){
				setMusicValue (SettingsSound.FastMusicChange ());
		}

		public void FastSoundChange (){
				setSoundValue (SettingsSound.FastSoundChange ());
		}

		public override void OnEnable (){
				base.OnEnable ();
				WasBack = false;
				// Reapplying the stored values brings the sliders and buttons in line with changes
				// made elsewhere, such as the menu's quick toggles.
				setMusicValue (StaticData.Music);
				setSoundValue (StaticData.Sound);
		}

    void OnDisable()
    {

    }
}
