//0 - одна страна, другой код - группа стран
public enum CountryType
{
	NotReach
}
