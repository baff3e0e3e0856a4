// The console program: starts the game (start scene, then the menu) and passes each line of
// standard input to the host as a command until "quit", Application.Quit or the end of input; the
// end of input quits as the player does (OnApplicationQuit).
using System;

static class Program
{
	static void Main()
	{
		Console.InputEncoding = System.Text.Encoding.UTF8;
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Host.Start();
		string line;
		while (!UnityEngine.Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Host.Do(line))
				break;
		}
		UnityEngine.Application.Quit();
	}
}
