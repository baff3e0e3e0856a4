// Stand-in for the publisher SDK's store item (SDK not available here): a non-consumable with its id,
// shown price and bought flag (never set by the store stand-in; only test code may set it).
public class DDDItemBase
{
	public string id;
	public string price;
	public bool bought;

	public DDDItemBase(string id, string price)
	{
		this.id = id;
		this.price = price;
	}
}
