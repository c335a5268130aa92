/*
 * Creates its own startup helper in Awake, initializes it, then hands it the process command-line
 * arguments to parse.
 */
using System;
using UnityEngine;

public class MainMenuMonoDedi : MonoBehaviour
{
	private GameStartupHelper gameStartup;

	protected void Awake()
	{
		this.gameStartup = new GameStartupHelper();
		this.gameStartup.Init();
		string[] commandLineArgs = Environment.GetCommandLineArgs();
		this.gameStartup.ParseCommandLine(commandLineArgs);
	}
}
