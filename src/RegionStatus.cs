/// <summary>
/// Four region states: None, Open, Close and NotAvaliable.
/// </summary>
public enum RegionStatus
{
	None,
	Open,
	Close,
	NotAvaliable
}
