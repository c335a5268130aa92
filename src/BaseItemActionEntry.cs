/// <summary>
/// One action (take, repair, scrap, craft, ...) of the action list beside an item, recipe or
/// trader slot: its name, icon and sounds, the slot's controller, and whether it can run now.
/// </summary>
public abstract class BaseItemActionEntry
{
	public readonly XUiController ItemController;

	public readonly string ActionName;

	public string IconName;

	public readonly string SoundName;

	public readonly string DisabledSound;

	public bool Enabled = true;

	protected BaseItemActionEntry(XUiController _controller, string _actionName, string _iconName, string _soundName, string _disabledSound)
	{
		ItemController = _controller;
		ActionName = _actionName;
		IconName = _iconName;
		SoundName = _soundName;
		DisabledSound = _disabledSound;
	}

	// Entries that need conditions set Enabled here; a plain entry is always enabled.
	public virtual void RefreshEnabled()
	{
		Enabled = true;
	}

	public abstract void OnActivated();

	// Pressed while disabled: the denied sound.
	public virtual void OnDisabledActivate()
	{
		if (DisabledSound.Length > 0)
		{
			Audio.Manager.PlayInsidePlayerHead(DisabledSound);
		}
	}
}
