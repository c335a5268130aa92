using System;

/// <summary>
/// The rules of a kind of game: its id and name, the prefs it offers with their defaults, the game
/// stats it sets up on the server, and what its rounds do. The GameMode pref names the kind by its
/// class name.
/// </summary>
public abstract class GameMode
{
	// The kinds offered for a new game.
	public static readonly GameMode[] AvailGameModes = new GameMode[] { new GameModeSurvival() };

	private static readonly GameMode[] allGameModes = new GameMode[] { AvailGameModes[0], new GameModeEditWorld() };

	public static GameMode GetGameModeForId(int _id)
	{
		return Array.Find(allGameModes, _mode => _mode.GetID() == _id);
	}

	public abstract int GetID();

	// The localization key of the kind: its class name without "GameMode".
	public string GetName()
	{
		return GetType().Name.Replace("GameMode", "");
	}

	// One row per pref the kind offers: the pref, its GOValueType and its default.
	public abstract object[,] GetSupportedGamePrefsInfo();

	public void ResetGamePrefs()
	{
		object[,] prefs = GetSupportedGamePrefsInfo();
		for (int i = 0; i < prefs.GetLength(0); i++)
		{
			GamePrefs.SetObject((EnumGamePrefs)prefs[i, 0], prefs[i, 2]);
		}
	}

	// Sets the game stats from the prefs on the server when the game starts.
	public abstract void Init();

	public virtual int GetRoundCount()
	{
		return 1;
	}

	public virtual void StartRound(int _roundIdx)
	{
	}

	public virtual void EndRound(int _roundIdx)
	{
	}

	// Rows for the given prefs with the defaults GamePrefs gives them.
	protected static object[,] PrefsInfo(params EnumGamePrefs[] _prefs)
	{
		object[,] info = new object[_prefs.Length, 3];
		for (int i = 0; i < _prefs.Length; i++)
		{
			object value = GamePrefs.GetDefault(_prefs[i]);
			info[i, 0] = _prefs[i];
			info[i, 1] = value is bool ? GOValueType.Bool : (value is string ? GOValueType.String : GOValueType.Int);
			info[i, 2] = value;
		}
		return info;
	}
}
