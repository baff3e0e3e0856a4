/// <summary>
/// One modification level: Virus sums infect, sever, letality and Percent over levels.
/// </summary>
public class ModData
{
	public int price;
	public float infect, sever, letality, Percent;
}
