using System;

/// <summary>
/// A player signed in on this machine; joining the game gives it one of the free local input
/// sets (PlayerInput), leaving gives it back.
/// </summary>
public abstract class UserProfile
{
	public enum PrivilegeResult
	{
		NoError
	}

	public PlayerActionsLocal PlayerInput { get; private set; }

	public abstract bool IsSignedIn { get; }

	public abstract bool IsSignedInOnline { get; }

	public abstract bool IsGuest { get; }

	public abstract bool ChatRestricted { get; }

	public abstract string UserName { get; }

	public abstract string PlayerId { get; }

	public abstract string UID { get; }

	public abstract void CheckOnlinePrivilege(bool _attemptToUpsell, Action<PrivilegeResult> _callback);

	public bool JoinGame(Action<UserProfileManager.ProfileLoginErrorCode> _onFailed)
	{
		PlayerInput = Platform.Input.GetInactivePlayer();
		if (PlayerInput == null)
		{
			if (_onFailed != null)
			{
				_onFailed(UserProfileManager.ProfileLoginErrorCode.NoFreeInput);
			}
			return false;
		}
		return true;
	}

	public virtual void LeaveGame()
	{
		if (PlayerInput != null)
		{
			Platform.Input.ReleasePlayer(PlayerInput);
			PlayerInput = null;
		}
	}
}
