/// <summary>
/// Pairs one user profile with a state flag for that user's data. A new instance starts as
/// Uninitialized, and Invalidate marks it Invalid; the enum also names save and corrupted-load
/// failure states.
/// </summary>
public class UserData
{
    private UserProfile m_userProfile;
    private AchievementData m_achievementData;
    private UserDataState m_state;

    public UserData(UserProfile _user)
    {
        UserProfile     = _user;
        State           = UserDataState.Uninitialized;
    }


    public UserProfile UserProfile
    {
        get { return m_userProfile; }
        private set { m_userProfile = value; }
    }

    public AchievementData AchievementData
    {
        get { return m_achievementData; }
        private set { m_achievementData = value; }
    }

    public UserDataState State
    {
        get { return m_state; }
        private set { m_state = value; }
    }

    public void Invalidate()
    {
        State = UserDataState.Invalid;
    }


    public enum UserDataState
    {
        Uninitialized,
        Ok,
        Invalid,
        SaveFailure,
        LoadFailureCorrupted,
    };
}
