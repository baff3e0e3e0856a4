//другой код - ни то, ни другое
public enum CountryUrban
{
	Urbanized,
	Farm
}
