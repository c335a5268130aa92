/*
 * Holds the game's fixed values as compile-time constants, plus static readonly fields for values
 * C# cannot make const: the OS check, the minimum resolution and the team arrays.
 */
using System;
using UnityEngine;

/// <summary>
/// Fixed values of the game.
/// </summary>
public static class Constants
{
	public const string cVersion = "1.0.0";

	// Clients and servers must share this to play together.
	public const string cCompatibilityVersion = "1.0";

	public const int cDefaultPort = 26900;

	/// <summary>
	/// Set once, when the class is first used, from whether the operating system is 64-bit.
	/// </summary>
	public static readonly bool Is32BitOs = !Environment.Is64BitOperatingSystem;

	public static readonly bool IsWebPlayer = false;

	public const string cURLHelp = "https://www.example.com/help";

	public const float cDigAndBuildDistance = 5f;

	public const float cDefaultMonsterSeeDistance = 48f;

	public const float cDefaultMonsterApproachDistance = 3f;

	public const float cSneakDamageMultiplier = 2f;

	public const float cItemDroppedOnDeathLifetime = 300f;

	public const int cItemMaxQuality = 600;

	public const int cMinCameraFieldOfView = 50;

	public const int cMaxCameraFieldOfView = 85;

	public const float cMinGlobalBackgroundOpacity = 0.5f;

	public const float cMinGlobalForegroundOpacity = 0.75f;

	public static readonly Vector2i cMinResolution = new Vector2i(1024, 768);

	public const string cMaleIcon = "male";

	// Selection box categories.
	public const string cNameSpawnPoint = "spawnpoints";

	public const string cNameEntitySpawner = "spawners";

	// Index 0 of the team arrays is "no team".
	public const int cNumberOfTeams = 2;

	/// <summary>
	/// Three names for two teams, because entry 0 is the no-team slot; a team's number indexes both
	/// arrays, so each holds cNumberOfTeams + 1 entries.
	/// </summary>
	public static readonly string[] cTeamName = new string[] { "No Team", "Team Red", "Team Blue" };

	public static readonly Color[] cTeamColors = new Color[] { Color.white, Color.red, Color.blue };
}
