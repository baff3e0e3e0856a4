/// <summary>
/// Two climate values, Dry (0) and Wet (1), numbered by default.
/// </summary>
public enum CountryClimate
{
	Dry,
	Wet
}
