// Plays the engine's part: loads the first scene, runs frames (about 30 a second) until Application.Quit().
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

public static class Program
{
	private const int cFrameMs = 33;

	public static int Main(string[] _args)
	{
		// The game reads the command line itself (Environment.GetCommandLineArgs), as under the engine.
		bool dedicated = Array.IndexOf(_args, "-dedicated") >= 0;
		bool interrupted = false;
		Console.CancelKeyPress += delegate(object _sender, ConsoleCancelEventArgs _e)
		{
			_e.Cancel = true;
			interrupted = true;
		};
		// A service manager's stop (SIGTERM) quits the game as Ctrl-C does.
		using PosixSignalRegistration term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, delegate(PosixSignalContext _context)
		{
			_context.Cancel = true;
			interrupted = true;
		});
		EngineLoop.LoadLevelHandler = Scenes.Build;
		Application.LoadLevel(dedicated ? Scenes.Dedicated : Scenes.Splash);
		Stopwatch frame = new Stopwatch();
		while (!EngineLoop.QuitRequested)
		{
			if (interrupted)
			{
				Application.Quit();
				break;
			}
			frame.Restart();
			EngineLoop.RunFrame();
			int left = cFrameMs - (int)frame.ElapsedMilliseconds;
			if (left > 0)
			{
				Thread.Sleep(left);
			}
		}
		return 0;
	}
}
