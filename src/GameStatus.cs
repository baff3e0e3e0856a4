/// <summary>
/// Plain enum of three game states: Start, Stop and Restart.
/// </summary>
public enum GameStatus
{
	Start,
	Stop,
	Restart
}
