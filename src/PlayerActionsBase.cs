/*
 * Sets up a shared menu action and the rules for capturing new bindings, then lets subclasses
 * create their own actions and default bindings. Choosing an input device turns keyboard and
 * controller binding groups on or off. Each enable step adds its defaults once, guarded by a flag,
 * and each disable step strips that group's bindings and clears the flag so a later enable adds
 * them again. Button queries read the chosen device only while the set is enabled.
 */
using UnityEngine;
using InControl;

public abstract class PlayerActionsBase : PlayerActionSet
{
	public PlayerAction Menu;

	/// <summary>
	/// Backing flags that record which default binding groups are currently added.
	/// </summary>
	private bool isKeyboard;
	private bool isJoystick;

	public bool IsKeyboard
	{
		get
		{
			return isKeyboard;
		}
		private set
		{
			isKeyboard = value;
		}
	}

	public bool IsJoystick
	{
		get
		{
			return isJoystick;
		}
		private set
		{
			isJoystick = value;
		}
	}

	/// <summary>
	/// Called from the base constructor before any subclass constructor body has run, so
	/// implementations cannot rely on work done there.
	/// </summary>
	protected abstract void CreateActions();
	protected abstract void CreateDefaultKeyboardBindings();
	protected abstract void CreateDefaultJoystickBindings();

	public PlayerActionsBase()
	{
		Menu = CreatePlayerAction( EnumControls.Menu.ToString() );

		ListenOptions = new BindingListenOptions();
		ListenOptions.UnsetDuplicateBindingsOnSet = true;
		ListenOptions.MaxAllowedBindings = 0u;
		ListenOptions.MaxAllowedBindingsPerType = 1u;
		ListenOptions.AllowDuplicateBindingsPerSet = true;
		ListenOptions.IncludeKeys = false;
		ListenOptions.IncludeMouseButtons = false;
		ListenOptions.IncludeControllers = false;
		ListenOptions.IncludeModifiersAsFirstClassKeys = true;

		// Runs before a captured binding is accepted; a binding the action already has ends the
		// listen and returns false.
		ListenOptions.OnBindingFound = ( action, unboundBinding ) =>
		{
			if (action.IsBindingExisting( unboundBinding ))
			{
				UnityEngine.Debug.Log( "This binding is already in use on this channel.  Please use a different key." );
				action.StopListeningForBinding();
				return false;
			}
			return true;
		};

		ListenOptions.OnBindingAdded += (PlayerAction action, BindingSource binding) =>
		{
			Log.Out("Binding added... {0} {1} {2}", action.Name, binding.DeviceName, binding.Name);
		};

		ListenOptions.OnBindingRejected += (PlayerAction action, BindingSource binding, BindingSourceRejectionType reason) =>
		{
		    Log.Out("Binding rejected... {0} {1}", action.Name, reason);
		};

		CreateActions();

		// Runs last, so the abstract default-binding methods see the actions built by
		// CreateActions.
		SetInputDevice( null );
	}

	public virtual void SetInputDevice( InputDevice device )
	{
		// A UnityInputDevice counts as a controller only, so keyboard and mouse bindings are
		// dropped; any other device that is not InputDevice.Null keeps both groups.
		if (device == InputDevice.Null)
		{
			DisableJoystick();
			EnableKeyboard();
		}
		else
		if (device is UnityInputDevice)
		{
			DisableKeyboard();
			EnableJoystick();
		}
		else
		{
			EnableKeyboard();
			EnableJoystick();
		}

		Device = device;
	}

	void EnableKeyboard()
	{
		// Stops Escape and the subclass keyboard defaults from being added a second time on
		// repeated device changes.
		if (isKeyboard)
		{
			return;
		}

		IsKeyboard = true;

		Menu.AddDefaultBinding( Key.Escape );
		CreateDefaultKeyboardBindings();
	}

	void EnableJoystick()
	{
		if (isJoystick)
		{
			return;
		}

		IsJoystick = true;

		Menu.AddDefaultBinding( InputControlType.Menu );
		Menu.AddDefaultBinding( InputControlType.Options );
		Menu.AddDefaultBinding( InputControlType.Start );
		CreateDefaultJoystickBindings();
	}

	void DisableJoystick()
	{
		UnBindSources( BindingSourceType.DeviceBindingSource );

		if (ListenOptions != null)
		{
			ListenOptions.IncludeControllers = false;
		}

		IsJoystick = false;
	}

	void DisableKeyboard()
	{
		UnBindSources( BindingSourceType.KeyBindingSource );
		UnBindSources( BindingSourceType.MouseBindingSource );

		if (ListenOptions != null)
		{
			ListenOptions.IncludeKeys = false;
			ListenOptions.IncludeMouseButtons = false;
		}

		IsKeyboard = false;
	}

	/// <summary>
	/// All three queries return false while the set is disabled or has no device; otherwise the
	/// device's Command control counts as well as its other buttons.
	/// </summary>
	public bool AnyButtonWasPressed
	{
	    get { return Enabled && Device != null && (Device.Command.WasPressed || Device.AnyButtonWasPressed); }
	}

	public bool AnyButtonIsPressed
	{
	    get { return Enabled && Device != null && (Device.Command.IsPressed || Device.AnyButtonIsPressed); }
	}
	
	public bool AnyButtonWasReleased
	{
	    get { return Enabled && Device != null && (Device.Command.WasReleased || Device.AnyButtonWasReleased); }
	}

	public bool IsEnabledSet()
	{
		return Enabled;
	}
}
