// Stand-in for the NGUI UI toolkit's Localization (toolkit not available here): the languages
// and current language come from the SDK's Localizator, which reads the game's translation table.
public static class Localization
{
	public static string[] knownLanguages
	{
		get { return Localizator.knownLanguages; }
	}

	public static string language
	{
		get { return Localizator.language; }
		set { Localizator.language = value; }
	}
}
