/*
 * Each test starts or reuses the test server through TestGame, then either acts in the world or
 * runs a console command through run, and checks the sound or audio state that follows.
 */
using UnityEngine;
using Xunit;

// Sounds play on the engine's audio sources from the sound definitions of Data/Config/sound.xml,
// their clips loaded from Data/Resources/Sounds (silent, 0.2 s long).
public class AudioTests
{
	/// <summary>
	/// The reply's lines are joined with newlines, so Equal checks a one-line reply exactly and
	/// StartsWith checks its first line.
	/// </summary>
	private static string run(string _command)
	{
		return string.Join("\n", SdtdConsole.Instance.ExecuteSync(_command, null));
	}

	[Fact]
	public void CrateKeypadPlaysItsSoundOnThePlayerUntilTheClipEnds()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		World world = TestGame.Server().World;
		// Two blocks along -x from the block the player stands in, so the chest is placed beside
		// the player.
		Vector3i pos = World.worldToBlockPos(player.position) + new Vector3i(-2, 0, 0);
		world.SetBlockRPC(pos, Block.GetBlockValue("cntStorageChest"));
		Assert.True(Block.GetBlockByName("cntStorageChest").OnBlockActivated(1, world, 0, pos, world.GetBlock(pos), player));
		// The sound plays on a child of the player named after the sound, which is how the test
		// finds its source.
		AudioSource source = player.transform.FindChild("keypad_close").GetComponent<AudioSource>();
		Assert.Equal("keypad_close", source.clip.name);
		Assert.True(source.isPlaying);
		// The test relies on five frames taking the game past the end of the 0.2 s clip.
		TestGame.Frames(5);
		Assert.False(source.isPlaying);
		// A sound the config does not define plays nothing.
		player.PlayOneShot("no_such_sound");
		Assert.Null(player.transform.FindChild("no_such_sound"));
	}

	[Fact]
	public void AudioCommandTurnsOcclusionOffAndOnAndRefusesOtherWords()
	{
		TestGame.Server();
		run("audio occlusion off");
		Assert.False(Audio.Manager.occlusionsOn);
		run("audio occlusion on");
		Assert.True(Audio.Manager.occlusionsOn);
		Assert.StartsWith("Unknown syntax", run("audio occlusion loud"));
	}

	[Fact]
	public void SpectrumCommandForcesAWeatherSpectrumUntilCleared()
	{
		TestGame.Server();
		run("spectrum rainy");
		Assert.Equal("Forced spectrum: Rainy", run("spectrum"));
		run("spectrum clear");
		Assert.StartsWith("Spectrum is lerping", run("spectrum"));
	}
}
