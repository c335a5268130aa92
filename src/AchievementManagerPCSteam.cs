/*
 * Keeps a local copy of the player's Steam stats and achievement flags in two dictionaries and
 * writes changes back to Steam. The constructor registers Steamworks callbacks and a login
 * handler. On login it requests the current stats, and UserStatsReceived later fills the caches
 * with every stat and achievement Steam returns. SetAchievementStat merges a new value with the
 * cached one by the stat's update type and writes it through SetNewStat. CheckInt or CheckFloat
 * then unlock, through SendAchievementEvent, any achievement whose trigger point is reached. Stats
 * and achievements missing from the caches are ignored, so nothing is sent before stats arrive.
 */
using CodeProfiler;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementManagerPCSteam : AchievementManager
{
    /// <summary>
    /// UserStatsReceived ignores stats callbacks that carry any other game ID.
    /// </summary>
    private const ulong VALID_GAME_ID = 251570;

    /// <summary>
    /// The callback objects are kept in fields so the registrations made in the constructor stay
    /// referenced while the manager lives.
    /// </summary>
    private Steamworks.Callback<Steamworks.UserStatsReceived_t> m_userStatsReceived;
    private Steamworks.Callback<Steamworks.UserStatsStored_t> m_userStatsStored;
    private Steamworks.Callback<Steamworks.UserAchievementStored_t> m_achievementStored;
    private static AchievementManagerPCSteam m_instance;
    /// <summary>
    /// Holds the stats Steam reported, keyed by enum value, with the Steam name and the last known
    /// value in the field matching the stat's type. Only stats present here can be read or written.
    /// </summary>
    private Dictionary<EnumAchievementDataStat, StatData> m_stats = new Dictionary<EnumAchievementDataStat, StatData>();
    /// <summary>
    /// Holds the achievements Steam reported, with their granted flag. SendAchievementEvent sets
    /// the flag to true locally so the trigger checks do not send the achievement again.
    /// </summary>
    private Dictionary<EnumAchievmentManagerAchievement, AchievementRecord> m_achievements = new Dictionary<EnumAchievmentManagerAchievement, AchievementRecord>();

    public static AchievementManagerPCSteam Instance
    {
        get { return m_instance; }
        private set { m_instance = value; }
    }

    /// <summary>
    /// Throws if an instance already exists, so Destroy must run before a second Create.
    /// </summary>
    public static AchievementManagerPCSteam Create()
    {
        if (Instance != null)
        {
            throw new Exception("Tried to create new singleton when one already existed.");
        }

        Instance = new AchievementManagerPCSteam();
        return Instance;
    }

    /// <summary>
    /// Throws if no instance exists. Otherwise it runs the instance teardown and clears the static
    /// reference, so Create can be called again.
    /// </summary>
    public static void Destroy()
    {
        if (Instance == null) {
            throw new Exception("Tried to destroy singleton when none existed.");
        }
        Instance.Destroy_Instance();
        Instance = null;
    }

    /// <summary>
    /// The constructor is private, so instances come only from Create. Because the login handler is
    /// registered here, stats are requested on the next login event.
    /// </summary>
    private AchievementManagerPCSteam()
    {
        m_userStatsReceived = Steamworks.Callback<Steamworks.UserStatsReceived_t>.Create(UserStatsReceived);
        m_userStatsStored = Steamworks.Callback<Steamworks.UserStatsStored_t>.Create(UserStatsStored);
        m_achievementStored = Steamworks.Callback<Steamworks.UserAchievementStored_t>.Create(UserAchievementStored);
        Steam.User.AddLoggedInHandler(OnLogInHandler);
    }

    public void LoadAchievements(LoadManager.LoadGroup _loadGroup)
    {
        // No Op
    }

    /// <summary>
    /// The request is asynchronous, and its answer arrives through the UserStatsReceived_t
    /// callback, not through the returned flag.
    /// </summary>
    private void OnLogInHandler()
    {
        bool result = Steamworks.SteamUserStats.RequestCurrentStats();
    }

    /// <summary>
    /// Rebuilds the caches from Steam's answer, only for this game and only on a successful result.
    /// An error result is logged and leaves the caches as they were.
    /// </summary>
    private void UserStatsReceived(Steamworks.UserStatsReceived_t result)
    {
        if (result.m_nGameID == VALID_GAME_ID)
        {
            if (result.m_eResult == Steamworks.EResult.k_EResultOK)
            {
                Log.Out("Received User stats successfuly. Updating local data.");
                // Walks the stat enum by casting each integer from 0 up to Last, using the value's
                // name as the Steam stat name. A stat whose read fails stays out of the cache and
                // is then ignored by every setter and getter.
                for (int i = 0; i < (int)EnumAchievementDataStat.Last; i++)
                {
                    EnumAchievementDataStat stat = (EnumAchievementDataStat)i;
                    bool gotStat = false;
                    switch (AchievementData.GetStatType(stat))
                    {
                        case EnumStatType.Int:
                            int valueInt = 0;
                            gotStat = Steamworks.SteamUserStats.GetStat(stat.ToString(), out valueInt);
                            if (gotStat)
                            {
                                // Int stats keep the float slot at zero, and float stats keep the
                                // int slot at zero, because readers pick the slot by stat type.
                                m_stats[stat] = new StatData(stat.ToString(), valueInt, 0f);
                            }
                            break;
                        case EnumStatType.Float:
                            float valueFloat = 0;
                            gotStat = Steamworks.SteamUserStats.GetStat(stat.ToString(), out valueFloat);
                            if (gotStat)
                            {
                                m_stats[stat] = new StatData(stat.ToString(), 0, valueFloat);
                            }
                            break;
                        default:
                            break;
                    }
                }

                // The same walk runs over achievements, caching each name Steam knows together
                // with whether it is already granted.
                for (int i = 0; i < (int)EnumAchievmentManagerAchievement.Last; i++)
                {
                    EnumAchievmentManagerAchievement achievement = (EnumAchievmentManagerAchievement)i;
                    bool achievementGranted;
                    if (Steamworks.SteamUserStats.GetAchievement(achievement.ToString(), out achievementGranted))
                    {
                        m_achievements[achievement] = new AchievementRecord(achievement.ToString(), achievementGranted);
                    }
                }
            }
            else
            {
                Log.Error("ERROR: Received User stats with Error: {0}", result.m_eResult.ToString());
            }
        }
    }
    private void UserStatsStored(Steamworks.UserStatsStored_t result)
    {
        Log.Out("Steam stored user stats. Result: " + result.m_eResult.ToString());
    }

    private void UserAchievementStored(Steamworks.UserAchievementStored_t result)
    {
        Log.Out("Steam stored user achievment: " + result.m_rgchAchievementName + " Status: " + result.m_nCurProgress + "/" + result.m_nMaxProgress);

    }

    /// <summary>
    /// Opens the Steam overlay on the page named by the string; no cached state is read or changed
    /// here.
    /// </summary>
    public void ShowAchievementsUI()
    {
        Log.Out("Opening Achievements UI.");
        Steamworks.SteamFriends.ActivateGameOverlay("Steam_Achievements");
    }

    private void Destroy_Instance()
    {
        Log.Out("Detroying Achievements.");
    }

    /// <summary>
    /// Unlocks one achievement on Steam for a non-guest player outside creative mode. An
    /// achievement that is not in the cache is skipped after the event is logged.
    /// </summary>
    [Profile]
    public void SendAchievementEvent(UserProfile _user, EnumAchievmentManagerAchievement _achievement)
    {
        // No need to provide anything to players in creative mode
        if (_user.IsGuest || AchievementUtils.IsCreativeModeActive())
        {
            return;
        }

        Log.Out("Sending an achievement event for player: " + (_user == null ? "null" : _user.UserName) +
            " of achievement: " + _achievement.ToString());

        if (m_achievements.ContainsKey(_achievement))
        {
            AchievementRecord data = m_achievements[_achievement];
            bool result = Steamworks.SteamUserStats.SetAchievement(data.name);
            // Marking the record as granted makes GetAchievementFlag return true, so CheckInt and
            // CheckFloat do not send this achievement again.
            m_achievements[_achievement] = new AchievementRecord(m_achievements[_achievement].name, true);
            // StoreStats uploads the pending change, and its outcome comes back through the
            // UserStatsStored and UserAchievementStored callbacks, which only log it.
            bool statsStored = Steamworks.SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Writes a float stat to the cache and to Steam, then stores it. A stat that is not cached or
    /// not float-typed is left untouched, and each successful call triggers its own StoreStats.
    /// </summary>
    [Profile]
    private void SetNewStat(EnumAchievementDataStat _stat, float _value)
    {
        if (m_stats.ContainsKey(_stat))
        {
            if (AchievementData.GetStatType(_stat) == EnumStatType.Float)
            {
                m_stats[_stat] = new StatData(m_stats[_stat].name, 0, _value);
                bool result = Steamworks.SteamUserStats.SetStat(m_stats[_stat].name, _value);
                Steamworks.SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Int counterpart of the float overload, with the same cache and type checks.
    /// </summary>
    [Profile]
    private void SetNewStat(EnumAchievementDataStat _stat, int _value)
    {
        if (m_stats.ContainsKey(_stat))
        {
            if (AchievementData.GetStatType(_stat) == EnumStatType.Int)
            {
                m_stats[_stat] = new StatData(m_stats[_stat].name, _value, 0);
                bool result = Steamworks.SteamUserStats.SetStat(m_stats[_stat].name, _value);
                Steamworks.SteamUserStats.StoreStats();

            }
        }
    }

    /// <summary>
    /// Returns 0 for a stat that is not cached or not float-typed, so callers cannot tell a missing
    /// stat from a real zero.
    /// </summary>
    [Profile]
    private float GetStatFloat_internal(EnumAchievementDataStat _stat)
    {
        if (m_stats.ContainsKey(_stat))
        {
            if (AchievementData.GetStatType(_stat) == EnumStatType.Float)
            {
                return m_stats[_stat].floatValue;
            }
            else
            {
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 when the stat is not cached or not int-typed.
    /// </summary>
    [Profile]
    private int GetStatInt_internal(EnumAchievementDataStat _stat)
    {
        if (m_stats.ContainsKey(_stat))
        {
            if (AchievementData.GetStatType(_stat) == EnumStatType.Int)
            {
                return m_stats[_stat].intValue;
            }
        }
        return 0;
    }
    /// <summary>
    /// Reads the locally cached granted flag; an achievement Steam never reported counts as not
    /// granted.
    /// </summary>
    [Profile]
    private bool GetAchievementFlag(UserProfile _user, EnumAchievmentManagerAchievement _achievement)
    {        
        if( m_achievements.ContainsKey(_achievement) )
        {
            return m_achievements[_achievement].achievementStat;
        }

        return false;
    }

        
    /// <summary>
    /// Unlocks each achievement tied to this stat whose trigger point, converted to float, is at or
    /// below the new value and which is not yet granted. For example, a value of 8 with trigger
    /// points 5 and 10 sends only the first.
    /// </summary>
    [Profile]
    private void CheckFloat(UserProfile _user, EnumAchievementDataStat _stat, float _value)
    {
        // Find list of achievements associated with this stat type
        System.Collections.Generic.List<AchievementData.AchievementInfo> infoList = AchievementData.GetAchievmentInfos(_stat);

        foreach (AchievementData.AchievementInfo info in infoList )
        {
            EnumAchievmentManagerAchievement achievment = info.achievement;

            if (_value >= Convert.ToSingle(info.triggerPoint))
            {
                if (!GetAchievementFlag(_user, achievment))
                {
                    SendAchievementEvent(_user, achievment);
                }
            }
        }
    }

    /// <summary>
    /// Int version of CheckFloat, which converts trigger points with Convert.ToInt32.
    /// </summary>
    [Profile]
    private void CheckInt(UserProfile _user, EnumAchievementDataStat _stat, int _value)
    {
        // Find list of achievements associated with this stat type
        System.Collections.Generic.List<AchievementData.AchievementInfo> infoList = AchievementData.GetAchievmentInfos(_stat);

        foreach (AchievementData.AchievementInfo info in infoList)
        {
            EnumAchievmentManagerAchievement achievment = info.achievement;

            if (_value >= Convert.ToInt32(info.triggerPoint))
            {
                if (!GetAchievementFlag(_user, achievment))
                {
                    SendAchievementEvent(_user, achievment);
                }
            }
        }
    }

    /// <summary>
    /// Applies an int change for a non-guest player outside creative mode, and only to stats
    /// already cached from Steam. The stat's update type decides the new value.
    /// </summary>
    [Profile]
    public void SetAchievementStat(UserProfile _user, EnumAchievementDataStat _stat, int _value)
    {
        // No need to provide anything to players in creative mode
        if (_user.IsGuest || AchievementUtils.IsCreativeModeActive())
        {
            return;
        }

        AchievementData.EnumUpdateType updateType = AchievementData.GetUpdateType(_stat);
        EnumStatType type = AchievementData.GetStatType(_stat);

        // Is this thing even a stat?
        if (m_stats.ContainsKey(_stat))
        {
            // Is this thing an INT stat?
            if (type == EnumStatType.Int)
            {
                int oldValue = GetStatInt_internal(_stat);
                int newValue = 0;

                // With a cached value of 5 and an input of 3, Sum gives 8 and Replace gives 3. Max
                // gives 5, which equals the old value, so nothing is written.
                switch (updateType)
                {
                    case AchievementData.EnumUpdateType.Sum:
                        newValue = (oldValue + _value);
                        break;
                    case AchievementData.EnumUpdateType.Replace:
                        newValue = _value;
                        break;
                    case AchievementData.EnumUpdateType.Max:
                        newValue = Math.Max(oldValue, _value);
                        break;
                    default:
                        break;
                }
                // Only update if the value has changed.            
                if (oldValue != newValue)
                {
                    // Achievements are checked against the merged value, not the raw input, so
                    // with Sum repeated small increments eventually cross a trigger point.
                    SetNewStat(_stat, newValue);
                    CheckInt(_user, _stat, newValue);
                }
            }
            else
            {
                // Log error
                Log.Warning("Stat " + _stat.ToString() + " Is not an INT. Use a differnt method invocation. But what are you even assigning int values to that aren't ints...");
            }
        }
    }

    /// <summary>
    /// Float counterpart with the same guards and update rules. Any update type other than the
    /// three keeps the old value, so nothing is written.
    /// </summary>
    [Profile]
    public void SetAchievementStat(UserProfile _user, EnumAchievementDataStat _stat, float _value)
    {
        // No need to provide anything to players in creative mode
        if (_user.IsGuest || AchievementUtils.IsCreativeModeActive())
        {
            return;
        }

        AchievementData.EnumUpdateType updateType = AchievementData.GetUpdateType(_stat);
        EnumStatType type = AchievementData.GetStatType(_stat);

        // Is this thing even a stat?
        if (m_stats.ContainsKey(_stat))
        {
            // A stat cached as another type logs a warning and is not changed, while a stat that
            // is not cached is ignored without a warning.
            if (type == EnumStatType.Float)
            {
                float oldValue = GetStatFloat_internal(_stat);
                float newValue = oldValue;
                switch (updateType)
                {
                    case AchievementData.EnumUpdateType.Sum:
                        newValue = (oldValue + _value);
                        break;
                    case AchievementData.EnumUpdateType.Replace:
                        newValue = _value;
                        break;
                    case AchievementData.EnumUpdateType.Max:
                        newValue = Math.Max(oldValue, _value);
                        break;
                    default:
                        break;
                }

                // Only update if the value has changed.            
                if (oldValue != newValue)
                {
                    SetNewStat(_stat, newValue);
                    CheckFloat(_user, _stat, newValue);
                }
            }
            else
            {
                // Log error
                Log.Warning("Stat " + _stat.ToString() + " Is not a FLOAT. Use a differnt method invocation. But what are you even assigning float values to that aren't floats...");
            }
        }
    }

    /// <summary>
    /// Puts the cached float value into _value, or 0 for int or uncached stats. For guests and in
    /// creative mode, _value keeps whatever the caller passed.
    /// </summary>
    [Profile]
    public void GetAchievementStat(UserProfile _user, EnumAchievementDataStat _stat, ref float _value)
    {
        // No need to get stat for players in creative mode
        if (_user.IsGuest || AchievementUtils.IsCreativeModeActive())
        {
            return;
        }
        _value = GetStatFloat_internal(_stat);
        Log.Out("Player " + (_user == null ? "null" : _user.UserName) + " stat: " + _stat.ToString() + " value: " + _value);
    }

    [Profile]
    public void SendStatEvent(UserProfile _user, EnumStatEvent _stat)
    {
        // Doesn't matter to steam how we record stats. We only need to keep query and set for achievements.
    }

    /// <summary>
    /// Snapshot of one stat. Only the field matching the stat type is meaningful; the other holds
    /// zero.
    /// </summary>
    private struct StatData
    {
        public string name;
        public int intValue;
        public float floatValue;

        public StatData(string _name, int _intValue, float _floatValue)
        {
            name = _name;
            intValue = _intValue;
            floatValue = _floatValue;
        }
    }

    /// <summary>
    /// Snapshot of one achievement: its Steam name and whether it is granted.
    /// </summary>
    private struct AchievementRecord
    {
        public string name;
        public bool achievementStat;

        public AchievementRecord(string _name, bool _stat)
        {
            name = _name;
            achievementStat = _stat;
        }
    }
}
