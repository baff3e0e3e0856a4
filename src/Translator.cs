/*
 * The game's translator, placed in each scene beside its main controller. Init is called from the
 * controller's Awake with the language setting; it makes sure the SDK's Localizator has read the
 * translation table (Resources/Data/Translations) and marks the translator as started. Trans
 * gives a key's text in the current language, or the key itself when the table has no text for
 * it, so plain texts and names pass through unchanged.
 */
using UnityEngine;

public class Translator : MonoBehaviour
{
	public static bool Started = false;

	public void Init(Languages lang)
	{
		// MULTI is the only setting: the language stays the one Localizator holds, which starts
		// as the device's language and follows a pick in the language list.
		if (!Localizator.isInited)
		{
			Localizator.ForceInit();
		}
		Started = true;
	}

	public static string Trans(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return key;
		}
		if (!Localizator.isInited)
		{
			Localizator.ForceInit();
		}
		string text = Localizator.GetString(key);
		return string.IsNullOrEmpty(text) ? key : text;
	}
}
