// Plays the engine's part: builds the scene that the engine would load and runs frames until Application.Quit().
using System;

public static class Program
{
	public static int Main(string[] _args)
	{
		Console.WriteLine("Player: no scene can be built yet");
		return 0;
	}
}
