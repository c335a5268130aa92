/*
 * Runs the server 25 frames of 0.05 seconds each, captures console output while the game-state log
 * command runs, and expects it to report 20 FPS.
 */
using System;
using System.IO;
using Xunit;

public class FpsTests
{
	[Fact]
	public void GameStateLogShowsTheFrameRateTheGameManagerCounts()
	{
		TestGame.Server();
		TestGame.Frames(25, 0.05f);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			SdtdConsole.Instance.ExecuteSync("lgs here", null);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("FPS: 20" + Environment.NewLine, log.ToString());
	}
}
