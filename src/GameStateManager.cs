/*
 * Tracks whether a game is running and, on the server, moves through the rounds of a GameMode
 * chosen by type name from GamePrefs. StartGame must run first because it creates modeHandler,
 * which NextRound and OnUpdateTick use. On each server tick, OnUpdateTick checks the time, day and
 * frag limits held in GameStats. A limit that is reached ends the current round and starts the
 * next one, whose index wraps to 0. Changed stats set bDirtyStats, which triggers one broadcast of
 * GameStats to clients.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class GameStateManager
{
	private float lastTimeUpdated;
	private bool bDirtyStats = false;

	// Holds a mode that handles the rule set of the current game
	private GameMode modeHandler = null;

	private GameManager gameManager = null;

	private bool isServer = false;
	private bool isGameStarted = false;

    private int lastStatTick = 0;

    /// <summary>
    /// Starting at -1 makes the first GetModeName call fetch the localized name.
    /// </summary>
    private int cachedModeId = -1;
    private string cachedModeName = "";
	
	public GameStateManager(GameManager _gameManager)
	{
		this.isGameStarted = false;
		this.gameManager = _gameManager;
	}

	public void StartGame(bool _bServer)
	{
		this.isServer = _bServer;
		this.isGameStarted = true;
        GameStats.Set(EnumGameStats.GameState, (int)EnumGameState.Game);

		String sGameModeName = GamePrefs.GetString(EnumGamePrefs.GameMode);
		
		System.Type type = System.Type.GetType(sGameModeName);
		// An unknown type name falls back to the default GameMode pref.
		if (type == null)
		{
			sGameModeName = (String)GamePrefs.GetDefault(EnumGamePrefs.GameMode);
			type = System.Type.GetType(sGameModeName);			
		}



		this.modeHandler = (GameMode)Activator.CreateInstance(type);
        GameStats.Set(EnumGameStats.GameModeId, this.modeHandler.GetID());


		// Only the server initializes the mode and starts round 0; a client just creates the
		// handler so its id and name can be read.
		if(isServer)
		{
			GameStats.Set(EnumGameStats.CurrentRoundIx, 0);
			this.lastTimeUpdated = Time.time;
			this.modeHandler.Init();
			this.modeHandler.StartRound(GameStats.GetInt(EnumGameStats.CurrentRoundIx));
			this.bDirtyStats = true;
		}
		
	}

	public bool IsGameStarted()
	{
		return isGameStarted;
	}

	public void EndGame()
	{
		GameStats.Set(EnumGameStats.GameState, (int)EnumGameState.NotStarted);
		this.bDirtyStats = true;
		this.isGameStarted = false;
		this.isServer = false;
	}


	private int NextRound()
	{
		int nextIndex = GameStats.GetInt(EnumGameStats.CurrentRoundIx);
		modeHandler.EndRound(nextIndex);
		// Update index
		++nextIndex;
		// The index wraps to 0, so with 3 rounds, ending round 2 starts round 0.
		if (nextIndex >= modeHandler.GetRoundCount())
		{
			nextIndex = 0;
		}
		GameStats.Set(EnumGameStats.CurrentRoundIx, nextIndex);
		this.bDirtyStats = true;
		this.lastTimeUpdated = Time.time;
		return nextIndex;
	}

	public bool OnUpdateTick()
	{
		if (isServer)
		{
			if (GameStats.GetBool(EnumGameStats.TimeLimitActive))
			{
				int remainingTimeInRound = GameStats.GetInt(EnumGameStats.TimeLimitThisRound);
				// Only whole seconds are subtracted, and lastTimeUpdated moves by the same amount.
				// After 2.7 s, 2 is subtracted and 0.7 s carries over. A negative remaining time
				// stops the countdown.
				if (remainingTimeInRound >= 0 && ((Time.time - lastTimeUpdated) >= 1.0f))
				{
					int elapsedSeconds = (int)(Time.time - lastTimeUpdated);
					lastTimeUpdated += elapsedSeconds;
					remainingTimeInRound = remainingTimeInRound - elapsedSeconds;
					GameStats.Set(EnumGameStats.TimeLimitThisRound, remainingTimeInRound);
					if (remainingTimeInRound < 0)
					{
                        remainingTimeInRound = 0;
						modeHandler.StartRound(NextRound());
					}
					bDirtyStats = true;
				}
			}

		    if (GameStats.GetBool(EnumGameStats.DayLimitActive))
			{
				int currentDay = GameUtils.WorldTimeToDays(gameManager.World.worldTime);
				if (currentDay > GameStats.GetInt(EnumGameStats.DayLimitThisRound))
				{
					modeHandler.StartRound(NextRound());
				}
			}

			if (GameStats.GetBool(EnumGameStats.FragLimitActive))
			{
				// Players are scanned only on every 41st tick. The first player to reach the limit
				// triggers a single round change.
				if (++lastStatTick > 40)
				{
					lastStatTick = 0;
					int fragsNeeded = GameStats.GetInt(EnumGameStats.FragLimitThisRound);
					for (int i = 0; i < gameManager.World.Players.list.Count; ++i)
					{
						if (gameManager.World.Players.list[i].KilledPlayers >= fragsNeeded)
						{
							modeHandler.StartRound(NextRound());
							break;
						}
					}
				}
			}

			// The counts are refreshed once per second of ticks and skip dead entities. Neither
			// count is net-synced in GameStats, so neither is broadcast.
			if (GameTimer.Instance.ticks % GameTimer.cTicksPerSecond == 0)
			{
				int enemyCount = 0, animalCount = 0;
				for (int i = gameManager.World.Entities.list.Count-1; i >= 0; i--)
				{
				    if(gameManager.World.Entities.list[i].IsDead()) continue;
				    
					if (EntityClass.list[gameManager.World.Entities.list[i].entityClass].bIsEnemyEntity)
					{
					    enemyCount++;
					}
					else if (EntityClass.list[gameManager.World.Entities.list[i].entityClass].bIsAnimalEntity)
					{
						animalCount++;
					}
				}
				GameStats.Set(EnumGameStats.EnemyCount, enemyCount);
				GameStats.Set(EnumGameStats.AnimalCount, animalCount);
			}

			if(bDirtyStats)
			{
				// Only stats marked for network sync are written into the package.
				ConnectionManager.Instance.SendPackage(new NetPackageGameStats(GameStats.Instance), new IPackageDestinationFilter[] { new PackageDestinationAttachedToEntity() });
				bDirtyStats = false;
			}
		}
		return true;
	}
 
    // Return current Gamemode as localized string
	public string GetModeName()
	{
		if (modeHandler == null) {
			return String.Empty;
		}
		if(modeHandler.GetID() != cachedModeId)
		{
		    cachedModeName = Localization.Get(modeHandler.GetName(), string.Empty);
		    cachedModeId = modeHandler.GetID();
		}

	    return cachedModeName;
	}
	
	public GameMode GetGameMode()
	{
		return modeHandler;
	}
}
