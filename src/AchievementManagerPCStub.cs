/*
 * Provides an achievement manager whose operations all do nothing. Platform.Init uses it on a
 * dedicated server in place of the Steam manager. It follows the same single-instance rules, with
 * Create and Destroy.
 */
using CodeProfiler;
using System;
using UnityEngine;

public class AchievementManagerPCStub : AchievementManager
{
    private static AchievementManagerPCStub m_instance;

    public static AchievementManagerPCStub Instance
    {
        get { return m_instance; }
        private set { m_instance = value; }
    }

    /// <summary>
    /// Throws if an instance already exists; Destroy must clear it first.
    /// </summary>
    public static AchievementManagerPCStub Create()
    {
        if (Instance != null)
        {
            throw new Exception("Tried to create new singleton when one already existed.");
        }

        Instance = new AchievementManagerPCStub();
        return Instance;
    }

    /// <summary>
    /// Throws when no instance exists, so Destroy cannot be called twice in a row.
    /// </summary>
    public static void Destroy()
    {
        if (Instance == null) {
            throw new Exception("Tried to destroy singleton when none existed.");
        }
        Instance.Destroy_Instance();
        Instance = null;
    }

    private AchievementManagerPCStub()
    {
    }

    public void LoadAchievements(LoadManager.LoadGroup _loadGroup)
    {
    }

    private void Destroy_Instance()
    {
    }

    public void ShowAchievementsUI()
    {
    }

    public void SendAchievementEvent(UserProfile _user, EnumAchievmentManagerAchievement _achievement)
    {
    }

    public void SetAchievementStat(UserProfile _user, EnumAchievementDataStat _stat, int _value)
    {
    }

    public void SetAchievementStat(UserProfile _user, EnumAchievementDataStat _stat, float _value)
    {
    }

    /// <summary>
    /// Leaves _value untouched, so the caller keeps whatever it passed in.
    /// </summary>
    public void GetAchievementStat(UserProfile _user, EnumAchievementDataStat _stat, ref float _value)
    {
    }

    public void SendStatEvent(UserProfile _user, EnumStatEvent _stat)
    {
    }
}
