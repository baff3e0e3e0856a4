/// <summary>
/// Three economic levels, Rich (0), NotReach (1) and Poor (2), numbered by default.
/// </summary>
public enum CountryEconomics
{
	Rich,
	NotReach,
	Poor
}
