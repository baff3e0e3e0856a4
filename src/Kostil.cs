/// <summary>
/// Holds MessageType; WindowsController shows messages of kinds Info, Win and Lose.
/// </summary>
public class Kostil
{
	public enum MessageType
	{
		MessageTypeInfo,
		MessageTypeLose,
		MessageTypeWin,
		MessageTypeMessage
	}
}
