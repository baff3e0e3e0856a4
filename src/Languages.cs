/// <summary>
/// Language setting with one value, MULTI, passed to Translator.Init.
/// </summary>
public enum Languages
{
	MULTI
}
