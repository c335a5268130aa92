using System;
using InControl;

public class UserProfileManagerPC : UserProfileManager<UserProfileManagerPC>
{
    public UserProfileManagerPC() : base()
    {

    }

    // auto login the primary player profile when not running as a dedicated server
    void Start()
    {
        if (!GameManager.IsDedicatedServer)
        {
            UserProfile primaryPlayer = AddUserProfile( new UserProfilePC() );

            // Create a new connected player
            bool joined = primaryPlayer.JoinGame(null);

            // Drop the current input device for the first player
            primaryPlayer.PlayerInput.SetInputDevice(null);
        }
    }

    protected override void RequestUserSignIn(InputDevice device, bool isPrimarySignin, Action<UserProfileManager.ProfileLoginErrorCode> _onUserSigninFailed)
    {
        IsRequestingSignin = false;
        UserProfile profile = AddUserProfile( new UserProfilePC() );
        if ( profile.JoinGame( _onUserSigninFailed ) )
        {
            profile.PlayerInput.SetInputDevice(null);
        }
    }
}
