/*
 * Represents a PC player profile that always reports being online, never a guest and free of chat
 * restrictions. It counts as signed in from construction until LeaveGame. Its name and id come
 * from game preferences, with a suffix for player slots after the first.
 */
using System;

public class UserProfilePC : UserProfile
{
    private bool m_isSignedIn;

    public UserProfilePC() : base()
    {
        m_isSignedIn = true;
    }

    public override bool IsSignedInOnline
    {
        get
        {
            return true;
        }
    }

    public override bool IsGuest
    {
        get
        {
            return false;
        }
    }

    public override bool ChatRestricted
    {
        get
        {
            return false;
        }
    }

    public override void LeaveGame()
    {
        // IsSignedIn reads false from here on, including while base.LeaveGame runs.
        m_isSignedIn = false;

        base.LeaveGame();
    }

    public override string UserName
    {
        get
        {
            if (PlayerInput != null)
            {
                string append = string.Empty;
                // Slot 0 gets no suffix, and slot 1 gets " Player 2".
                if (PlayerInput.PlayerId > 0)
                {
                    append = " Player " + (PlayerInput.PlayerId + 1).ToString();
                }
                return GamePrefs.GetString(EnumGamePrefs.PlayerName) + append;
            }
            // Without a PlayerInput, the name is empty.
            return string.Empty;
        }
    }

    public override string PlayerId
    {
        get
        {
            if (PlayerInput != null)
            {
                string append = string.Empty;
                if (PlayerInput.PlayerId > 0)
                {
                    append = " Player " + (PlayerInput.PlayerId + 1).ToString();
                }
                return GamePrefs.GetString(EnumGamePrefs.PlayerId) + append;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// The UID is the same string as PlayerId, including the slot suffix.
    /// </summary>
    public override string UID
    {
        get
        {
            return PlayerId;
        }
    }

    public override bool IsSignedIn
    {
        get
        {
            return m_isSignedIn;
        }
    }

    public override void CheckOnlinePrivilege( bool _attemptToUpsell, Action<UserProfile.PrivilegeResult> _callback )
    {
        // Invokes the callback at once with NoError.
        _callback(UserProfile.PrivilegeResult.NoError);
    }
}
