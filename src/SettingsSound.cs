/*
 * Static helpers that keep the music and sound volumes in StaticData and UserSettings in step. The
 * quick toggles switch a volume between off and full.
 */
using UnityEngine;

public class SettingsSound{
		public static float FastSoundChange (){
				// Any nonzero volume, such as 0.7, becomes 0, and 0 becomes 1. The new value is
				// returned so callers can update their UI.
				float res = StaticData.Sound > 0 ? 0 : 1;
				setSoundValue (res);
				return res;
		}

		public static float FastMusicChange (){
				float res = StaticData.Music > 0 ? 0 : 1;
				setMusicValue (res);
				return res;
		}

		public static void setMusicValue (float value){
				StaticData.Music = value;
            UserSettings.SetMusicVolume(value);
		}

		public static void setSoundValue (float value){
				StaticData.Sound = value;
            UserSettings.SetSoundVolume(value);
		}
}
