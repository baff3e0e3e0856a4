/*
 * A label whose text is treated as a key and replaced by its translation once Localizator is
 * initialised; until then Update retries every frame.
 */
using UnityEngine;

public class LocalizedUILabel : UILabel
{
	bool inited = false;
	string keyString;

	void Start()
	{
		base.Start();
		if(Localizator.isInited)
		{
			Localize();
		}
		else if (Application.isEditor)
		{
			Localizator.ForceInit();
		}
    }

	void Update()
	{
		base.Update();
		if(!inited) Localize();
	}

	string Localize(string source)
	{
		// This flag is set here, so Update stops retrying only after a real translation has
		// happened.
		inited = true;

		if(Localizator.defaultLanguage == SystemLanguage.Korean)
		{
			// Korean text gets the font loaded from Resources.
			trueTypeFont = Resources.Load("Fonts/font") as Font;
		}

		return Localizator.Localize(source);
	}

	void Localize() //refresh localized text
	{
		if(Localizator.isInited && Application.isPlaying)
		{
			keyString = text;
			text = Localize(keyString);
		}
	}
}
