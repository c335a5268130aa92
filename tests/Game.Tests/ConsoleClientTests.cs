/*
 * Runs the console commands meant for a client's own game on the dedicated server and checks what
 * each prints there. Some refuse with a message, some print nothing, and the toggles flip on each
 * run, so the toggle test accepts either starting state. A few tests also check the static flag or
 * game pref the command sets.
 */
using Xunit;

/// <summary>
/// The commands made for a client's own game (its local player, menus, views and sound), run on
/// the dedicated server: each answers or acts as its code says for a server.
/// </summary>
public class ConsoleClientTests
{
	/// <summary>
	/// Several commands share this refusal text word for word; rq prints a variant of it.
	/// </summary>
	private const string cNotOnServer = "This command does not work on the dedicated server. It is executed on the client instead. In order for this to work you need to specify the clientcommandsallowed flag (see serverconfig.xml file)";

	public ConsoleClientTests()
	{
		TestGame.Server();
	}

	[Theory]
	[InlineData("buffc firstAid", "currently only supported in single player")]
	[InlineData("debuff firstAid", "currently only supported in single player")]
	[InlineData("se", cNotOnServer)]
	[InlineData("skillexp", cNotOnServer)]
	[InlineData("rq", "This command does not work on the dedicated server. It is executed on the clients instead. In order for this to work you need to specify the clientcommandsallowed flag (see serverconfig.xml file)")]
	[InlineData("gq quest_whiteRiverCitizen1", "Not supported on a server!")]
	[InlineData("ggqi gunPistol 300", "Not supported on a server!")]
	[InlineData("aidspawnscouts", "This command only works in single-player games or multiplayer games when run by a user.")]
	[InlineData("tele 1 2 3", "Unable to find sender Player ")]
	[InlineData("buffplayer Nobody firstAid", "Only client single player or server console supported")]
	[InlineData("debuffplayer Nobody firstAid", "Only client single player or server console supported")]
	[InlineData("setpos Nobody 1 2 3", "Player not found.")]
	[InlineData("debugweather", "")]
	[InlineData("sv", "")]
	[InlineData("aidspawnsupplycrate", "")]
	[InlineData("soundmanager", "")]
	[InlineData("cloudtex clouds1", "")]
	public void LocalPlayerCommandAnswersOnTheServer(string _line, string _answer)
	{
		// The output lines are joined with "|", so an empty answer means nothing was printed, or
		// only an empty line.
		Assert.Equal(_answer, string.Join("|", PanelConnection.Run(_line)));
	}

	// Each run flips the switch, and the answer says which way.
	[Theory]
	[InlineData("cm", "Creative menu enabled.", "Creative menu disabled.")]
	[InlineData("dm", "Debug menu enabled.", "Debug menu disabled.")]
	[InlineData("shadc", "Toggle Albedo On", "Toggle Albedo Off")]
	[InlineData("shnc", "Toggle Normals On", "Toggle Normals Off")]
	[InlineData("shspc", "Toggle Specular On", "Toggle Specular Off")]
	[InlineData("static_map", "Static nav map mode on", "Static nav map mode off")]
	[InlineData("lights lods", "|Light LODs are allowed.", "|Light LODs are NOT allowed.")]
	public void ToggleCommandSwitchesBackAndForth(string _line, string _on, string _off)
	{
		string first = string.Join("|", PanelConnection.Run(_line));
		string second = string.Join("|", PanelConnection.Run(_line));
		// The switch's state before the test is not known, so the pair is put in order before
		// comparing: the answer must hold one on and one off.
		Assert.Equal(new[] { _off, _on }, first == _on ? new[] { second, first } : new[] { first, second });
	}

	[Fact]
	public void LightsWithoutSettingTogglesTheLightViewer()
	{
		// Without a setting the command flips the light viewer instead of answering about light
		// LODs.
		bool before = GameManager.Instance.DebugLightViewerEnabled;
		PanelConnection.Run("lights");
		Assert.NotEqual(before, GameManager.Instance.DebugLightViewerEnabled);
	}

	[Fact]
	public void DeathScreenOnAndOff()
	{
		Assert.Equal("Death screen enabled.", PanelConnection.Run("deathscreen on")[0]);
		Assert.True(EntityPlayerLocal.deathScreenLocked);
		// The setting is matched without regard to case: OFF works like off.
		Assert.Equal("Death screen disabled.", PanelConnection.Run("deathscreen OFF")[0]);
		Assert.False(EntityPlayerLocal.deathScreenLocked);
	}

	[Fact]
	public void SpawnScreenTakesItsSpeed()
	{
		// The answer repeats the player's spawn-in effect duration and the speed given.
		Assert.Equal("Duration " + EntityPlayerLocal.spawnInEffectDuration + " Speed 3", PanelConnection.Run("player.spawnscreen 3")[0]);
		Assert.True(EntityPlayerLocal.bPlayingSpawnIn);
	}

	[Fact]
	public void TempUnitIsSavedInThePrefs()
	{
		// The unit is matched without regard to case, and the choice is stored in the game prefs
		// as a celsius flag.
		Assert.Equal("Changed temperature unit to fahrenheit (°F).", PanelConnection.Run("tempunit Fahrenheit")[0]);
		Assert.False(GamePrefs.GetBool(EnumGamePrefs.OptionsTempCelsius));
		PanelConnection.Run("tu celsius");
		Assert.True(GamePrefs.GetBool(EnumGamePrefs.OptionsTempCelsius));
	}

	[Fact]
	public void DebugScopeOnAndOff()
	{
		Assert.Equal("DebugScope Added: ai", PanelConnection.Run("ds ai")[0]);
		// ds and debugscope reach the same command, and the off argument removes the scope that
		// was added.
		Assert.Equal("DebugScope Removed: ai", PanelConnection.Run("debugscope ai off")[0]);
	}
}
