using System;
using System.IO;



public class GameStats
{
	enum EnumGSType
	{
		eInteger,
		eFloat,
		eString,
        eBoolean,
		eBase64
	};

	struct StatInfo
	{
		public EnumGameStats m_eProperty;
		public EnumGSType m_eType;
		public object m_DefaultValue;
        public bool m_bNetSync;

        public StatInfo(EnumGameStats _eProperty, bool _bNetSync, EnumGSType _eType, object _DefaultValue)
        {
            m_eProperty = _eProperty;
            m_eType = _eType;
            m_DefaultValue = _DefaultValue;
            m_bNetSync = _bNetSync;
        }
	};

    private StatInfo[] statInfos;

    private object[] mGameStats = new object[54];
	
	
    

	public GameStats()
	{
       

		
	}

	// Delegate indicating a state is changed
	public delegate void OnChangedDelegate(EnumGameStats _gameState, object _newValue);
	// Event to use for setting game stats
	public static event OnChangedDelegate OnChangedDelegates;
    private static GameStats gameStats = null;

	private void initStatInfo()
	{
		statInfos = new StatInfo[]{
		new StatInfo(EnumGameStats.GameState, true, 
                                        EnumGSType.eInteger, (int)EnumGameState.NotStarted),
		new StatInfo(EnumGameStats.GameModeId, true, 
											EnumGSType.eInteger, 0),
        new StatInfo(EnumGameStats.TimeLimitActive, true, 
											EnumGSType.eBoolean, false),
		new StatInfo(EnumGameStats.TimeLimitThisRound, true,
											EnumGSType.eInteger, 0),
		new StatInfo(EnumGameStats.FragLimitActive, true, 
											EnumGSType.eBoolean, false),
        new StatInfo(EnumGameStats.FragLimitThisRound, true,
											EnumGSType.eInteger, 0),
		new StatInfo(EnumGameStats.DayLimitActive, true, 
											EnumGSType.eBoolean, false),
		new StatInfo(EnumGameStats.DayLimitThisRound, true,
											EnumGSType.eInteger, 0),
		new StatInfo(EnumGameStats.ShowWindow, true,
											EnumGSType.eString, string.Empty),
		new StatInfo(EnumGameStats.LoadScene, true,
											EnumGSType.eString, string.Empty),
        new StatInfo(EnumGameStats.CurrentRoundIx, true,
											EnumGSType.eInteger, 0),

        new StatInfo(EnumGameStats.ShowAllPlayersOnMap, true,
											EnumGSType.eBoolean, false),
        new StatInfo(EnumGameStats.ShowFriendPlayerOnMap, true,
                                            EnumGSType.eBoolean, true),
		new StatInfo(EnumGameStats.ShowSpawnWindow, true, 
											EnumGSType.eBoolean, false),
        new StatInfo(EnumGameStats.IsSpawnNearOtherPlayer, true,
                                            EnumGSType.eBoolean, false),

		new StatInfo(EnumGameStats.TimeOfDayIncPerSec, true, 
											EnumGSType.eInteger, 20),
		new StatInfo(EnumGameStats.IsCreativeMenuEnabled, true, 
											EnumGSType.eBoolean, false),
		new StatInfo(EnumGameStats.IsTeleportEnabled, true, 
											EnumGSType.eBoolean, false),
		new StatInfo(EnumGameStats.IsFlyingEnabled, true, 
											EnumGSType.eBoolean, false),

		new StatInfo(EnumGameStats.IsPlayerDamageEnabled, true, 
											EnumGSType.eBoolean, true),
		new StatInfo(EnumGameStats.IsPlayerCollisionEnabled, true, 
											EnumGSType.eBoolean, true),

		new StatInfo(EnumGameStats.IsSaveSupplyCrates, false, 
											EnumGSType.eBoolean, true),
		new StatInfo(EnumGameStats.IsResetMapOnRestart, false, 
											EnumGSType.eBoolean, false),
		new StatInfo(EnumGameStats.IsSpawnEnemies, true, 
											EnumGSType.eBoolean, true),
		new StatInfo(EnumGameStats.PlayerKillingMode, true, 
                                            EnumGSType.eInteger, EnumPlayerKillingMode.KillStrangersOnly),

		new StatInfo(EnumGameStats.ShowZombieCounter, true,
                                            EnumGSType.eBoolean, false),
		new StatInfo(EnumGameStats.Difficulty, true, 
											EnumGSType.eInteger, (int)EnumGameDifficulty.Normal),

		new StatInfo(EnumGameStats.DralemexPlayerKillMultiplier, true, 
											EnumGSType.eInteger, (int)EnumMultiplyer.One),
		new StatInfo(EnumGameStats.DralemexZombieKillMultiplier, true, 
											EnumGSType.eInteger, (int)EnumMultiplyer.One),
		new StatInfo(EnumGameStats.DralemexDiedMultiplier, true, 
											EnumGSType.eInteger, -5),

		new StatInfo(EnumGameStats.EnemyCount, false, 
											EnumGSType.eInteger, 0),
		new StatInfo(EnumGameStats.AnimalCount, false, 
											EnumGSType.eInteger, 0),

        new StatInfo(EnumGameStats.IsVersionCheckDone, false,
                                            EnumGSType.eBoolean, false),
        new StatInfo(EnumGameStats.ZombieHordeMeter, false,
                                            EnumGSType.eBoolean, false),

        new StatInfo(EnumGameStats.DropOnDeath, true, 
											EnumGSType.eInteger, 1),
		new StatInfo(EnumGameStats.DropOnQuit, true, 
											EnumGSType.eInteger, 0),
		new StatInfo(EnumGameStats.GameDifficulty, true, 
											EnumGSType.eInteger, (int)EnumGameDifficulty.Normal),
		new StatInfo(EnumGameStats.EnemySenseMemory, true, 
											EnumGSType.eInteger, 60),
		new StatInfo(EnumGameStats.EnemySpawnMode, true, 
											EnumGSType.eInteger, (int)EnumEnemySpawnMode.Horde),
		new StatInfo(EnumGameStats.EnemyDifficulty, true,
											EnumGSType.eInteger, EnumEnemyDifficulty.Normal),
		new StatInfo(EnumGameStats.BlockDurabilityModifier, true, 
											EnumGSType.eFloat, (float)EnumBlockHealth.Normal),
        new StatInfo(EnumGameStats.DayLightLength, true,
                                            EnumGSType.eInteger, (int)EnumDaylightLength.Level4),
		new StatInfo(EnumGameStats.LandClaimSize, true, 
											EnumGSType.eInteger, (int)EnumLandClaimSize.Level3),
		new StatInfo(EnumGameStats.LandClaimDeadZone, true, 
											EnumGSType.eInteger, (int)EnumLandClaimSpacing.Scattered),
		new StatInfo(EnumGameStats.LandClaimExpiryTime, true, 
											EnumGSType.eInteger, (int)EnumLandClaimExpiry.Level1),
		new StatInfo(EnumGameStats.LandClaimDecayMode, true, 
											EnumGSType.eInteger, (int)EnumLandClaimDecay.Normal),
		new StatInfo(EnumGameStats.LandClaimOnlineDurabilityModifier, true, 
											EnumGSType.eInteger, (int)EnumLandClaimOwnerOnlineDurabilityMultiplier.x32),
        new StatInfo(EnumGameStats.LandClaimOfflineDurabilityModifier, true,
											EnumGSType.eInteger, (int)EnumLandClaimOwnerOfflineDurabilityMultiplier.x32),
		new StatInfo(EnumGameStats.AirDropFrequency, true,
                                            EnumGSType.eInteger, (int)EnumAirDropFrequency.Never),
		new StatInfo(EnumGameStats.GlobalMessageToShow, false,
                                            EnumGSType.eString, string.Empty),
		new StatInfo(EnumGameStats.AirDropMarker, true,
                                            EnumGSType.eBoolean, false),
		new StatInfo(EnumGameStats.ChunkStabilityEnabled, false,
                                            EnumGSType.eBoolean, true),
		new StatInfo(EnumGameStats.CraftTimer, true, EnumGSType.eInteger, 1),
		new StatInfo(EnumGameStats.LootTimer, true, EnumGSType.eInteger, 1)
		};
	}

	/// <summary>
	/// Gets the instance of the static GameStats
	/// </summary>
	public static GameStats Instance
    {
        get
        {
            if (gameStats == null)
            {
                gameStats = new GameStats();
				gameStats.initStatInfo();
                gameStats.SetDefaultStats();
            }
            return gameStats;
        }
    }

	
    private void SetDefaultStats()
    {
        foreach (StatInfo info in statInfos)
        {
			int index = (int) info.m_eProperty;

			mGameStats[index] = info.m_DefaultValue;
         }
    }

	public void Write(BinaryWriter _write)
	{
        foreach (StatInfo info in statInfos)
        {
            if (!info.m_bNetSync)
                continue;

            switch (info.m_eType)
            {
                case EnumGSType.eFloat:
                    _write.Write(GetFloat(info.m_eProperty));
                    break;
                case EnumGSType.eInteger:
                    _write.Write(GetInt(info.m_eProperty));
                    break;
                case EnumGSType.eString:
                    _write.Write(GetString(info.m_eProperty));
                    break;
                case EnumGSType.eBase64:
                    _write.Write(Utils.ToBase64(GetString(info.m_eProperty)));
                    break;
                case EnumGSType.eBoolean:
                    _write.Write(GetBool(info.m_eProperty));
                    break;
			}
		}
	}

	public void Read(BinaryReader _reader)
	{
        foreach (StatInfo info in statInfos)
        {
            if (!info.m_bNetSync)
                continue;

            int index = (int)info.m_eProperty;

            switch (info.m_eType)
            {
                case EnumGSType.eFloat:
					mGameStats[index] = _reader.ReadSingle();
                    break;
                case EnumGSType.eInteger:
					mGameStats[index] = _reader.ReadInt32();
                    break;
                case EnumGSType.eString:
					mGameStats[index] = _reader.ReadString();
                    break;
				case EnumGSType.eBase64:
					mGameStats[index] = Utils.FromBase64(_reader.ReadString());
					break;
                case EnumGSType.eBoolean:
					mGameStats[index] = _reader.ReadBoolean();
                    break;
            }
        }
	}

    /// <summary>
    /// Get the value of a stat from its string value
    /// </summary>
    /// <param name="_enum">Enum of the stat value to get</param>
    /// <param name="_val">String value of the stat</param>
    public static object Parse(EnumGameStats _enum, string _val)
    {
        int index = GSIndex(_enum);
        if (index == -1)
            return null;
        switch (Instance.statInfos[index].m_eType)
        {
            case EnumGSType.eFloat:
                return Utils.ParseFloat(_val);

            case EnumGSType.eInteger:
                return int.Parse(_val);

            case EnumGSType.eString:
                return _val;

            case EnumGSType.eBase64:
                return _val;

            case EnumGSType.eBoolean:
                return bool.Parse(_val);

            default:
                return null;
        }
    }

	/// <summary>
	/// Gets a stat as a string value. Will attempt to convert the stat to a string
	/// </summary>
	/// <param name="_eProperty">Enum of the stat</param>
	/// <returns>The value of the stat</returns>
	public static string GetString(EnumGameStats _eProperty)
    {
		try
        {
			return (string)Instance.mGameStats[(int)_eProperty];
        }
            catch (InvalidCastException)
        {
            Log.Error("Stat Cast is String Error: " + _eProperty);
            return string.Empty;
        }
    }

	/// <summary>
	/// Gets a stat as a float value. Will attempt to convert the stat to a float
	/// </summary>
	/// <param name="_eProperty">Enum of the stat</param>
	/// <returns>The value of the stat</returns>
    public static float GetFloat(EnumGameStats _eProperty)
        {
		try
		{
			return (float)Instance.mGameStats[(int)_eProperty];
		}
        catch (InvalidCastException)
        {
            Log.Error("Stat Cast is Float Error: " + _eProperty);
            return 0;
        }
    }

	/// <summary>
	/// Gets a stat as a int value. Will attempt to convert the stat to a int
	/// </summary>
	/// <param name="_eProperty">Enum of the stat</param>
	/// <returns>The value of the stat</returns>
    public static int GetInt(EnumGameStats _eProperty)
        {
		try
		{
			return (int)Instance.mGameStats[(int)_eProperty];
		}
        catch (InvalidCastException)
        {
            Log.Error("Stat Cast is Int Error: " + _eProperty);
            return 0;
        }
    }

	/// <summary>
	/// Gets a stat as a bool value. Will attempt to convert the stat to a bool
	/// </summary>
	/// <param name="_eProperty">Enum of the stat</param>
	/// <returns>The value of the stat</returns>
    public static bool GetBool(EnumGameStats _eProperty)
        {
		try
		{
			return (bool)Instance.mGameStats[(int)_eProperty];
		}
        catch (InvalidCastException)
        {
            Log.Error("Stat Cast is Bool Error: " + _eProperty);
            return false;
        }
    }

    /// <summary>
    /// Gets a stat as an object value
    /// </summary>
    /// <param name="_eProperty">Enum of the stat</param>
    /// <returns>The value of the stat</returns>
    public static object GetObject(EnumGameStats _eProperty)
    {
		return Instance.mGameStats[(int)_eProperty];
    }

    /// <summary>
    /// Returns the index of a specific stat in the StatInfo array
    /// </summary>
    /// <param name="_eProperty">they statinfo enum</param>
    /// <returns>-1 if the info isnt found</returns>
    private static int GSIndex(EnumGameStats _eProperty)
	{
	    for (int i = 0; i < Instance.statInfos.Length; i++)
	    {
	        if (Instance.statInfos[i].m_eProperty == _eProperty)
	            return i;
	    }

	    return -1;
	}

	/// <summary>
	/// Sets the stat as an object value
	/// </summary>
	/// <param name="_eProperty">Enum of the stat</param>
	/// <param name="_value">Value to set the stat</param>
	public static void SetObject(EnumGameStats _eProperty, object _value)
    {
		Instance.mGameStats[(int)_eProperty] = _value; 

        if (OnChangedDelegates != null)
            OnChangedDelegates(_eProperty, _value);
    }

	/// <summary>
	/// Sets the stat as a integer value
	/// </summary>
	/// <param name="_eProperty">Enum of the stat</param>
	/// <param name="_value">Value to set the stat</param>
	public static void Set(EnumGameStats _eProperty, int _value)
    {
        SetObject(_eProperty, _value);
    }

	/// <summary>
	/// Sets the stat as a float value
	/// </summary>
	/// <param name="_eProperty">Enum of the stat</param>
	/// <param name="_value">Value to set the stat</param>
	public static void Set(EnumGameStats _eProperty, float _value)
    {
        SetObject(_eProperty, _value);
    }

	/// <summary>
	/// Sets the stat as a string value
	/// </summary>
	/// <param name="_eProperty">Enum of the stat</param>
	/// <param name="_value">Value to set the stat</param>
	public static void Set(EnumGameStats _eProperty, string _value)
    {
        SetObject(_eProperty, _value);
    }

	/// <summary>
	/// Sets the stat as a bool value
	/// </summary>
	/// <param name="_eProperty">Enum of the stat</param>
	/// <param name="_value">Value to set the stat</param>
	public static void Set(EnumGameStats _eProperty, bool _value)
    {
        SetObject(_eProperty, _value);
    }
    public static bool IsDefault(EnumGameStats _eProperty)
    {
	    int index = (int) _eProperty;
	    return Instance.mGameStats[index] != null
	           && Instance.mGameStats[index].Equals(Instance.statInfos[index].m_DefaultValue);
    }
}
