using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;

/// <summary>
/// The players signed in on this machine. The platform's kind (UserProfileManager&lt;T&gt;) is
/// created by Init and found as SingletonMonoBehaviour&lt;UserProfileManager&gt;.Instance.
/// </summary>
public abstract class UserProfileManager : MonoBehaviour
{
	public enum ProfileLoginErrorCode
	{
		NoFreeInput
	}

	private readonly List<UserProfile> profiles = new List<UserProfile>();

	protected bool IsRequestingSignin { get; set; }

	// The profile signed in first: the player of this machine.
	public UserProfile PrimaryUser
	{
		get
		{
			return profiles.Count > 0 ? profiles[0] : null;
		}
	}

	protected UserProfile AddUserProfile(UserProfile _profile)
	{
		profiles.Add(_profile);
		return _profile;
	}

	protected abstract void RequestUserSignIn(InputDevice device, bool isPrimarySignin, Action<ProfileLoginErrorCode> _onUserSigninFailed);
}
