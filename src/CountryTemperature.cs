/// <summary>
/// Three temperature values, Hot (0), Cold (1) and Norm (2), numbered by default.
/// </summary>
public enum CountryTemperature
{
	Hot,
	Cold,
	Norm
}
