/// <summary>
/// Holds the process-wide platform services and builds them in Init: the PC virtual keyboard, the
/// input manager, the user profile manager, and an achievement manager chosen by whether the game
/// runs as a dedicated server. Calling Init a second time without Destroy throws from
/// VirtualKeyboardPC.Create.
/// </summary>
public static class Platform
{
    public static UserProfileManager UserProfiles
    {
        get; private set;
    }

    public static PlayerInputManager Input
    {
        get; private set;
    }

    public static VirtualKeyboard VirtualKeyboard { get; private set; }
    public static AchievementManager AchievementManager
    {
        get; private set;
    }

    public static void Init()
    {
        // Create singleton components
        VirtualKeyboard = VirtualKeyboardPC.Create();
        // PlayerInputManager.Init must run before Instance is read, because it creates the
        // component that sets that instance.
        PlayerInputManager.Init();
        Input = PlayerInputManager.Instance;
        UserProfileManagerPC.Init();
        UserProfiles = SingletonMonoBehaviour<UserProfileManager>.Instance;
        if (!GameManager.IsDedicatedServer)
        {
            AchievementManager = AchievementManagerPCSteam.Create();
        }
        else
        {
            AchievementManager = AchievementManagerPCStub.Create();
        }
    }

    public static void Update()
    {
    }

    public static void Destroy()
    {
        UserProfiles = null;
        Input = null;
        VirtualKeyboardPC.Destroy();
        VirtualKeyboard = null;
    }
}
