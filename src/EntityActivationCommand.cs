/// <summary>
/// One entry of an entity's activation menu: its text, its icon and whether it is offered now.
/// </summary>
public struct EntityActivationCommand
{
	public string text;

	public string icon;

	public bool enabled;

	public EntityActivationCommand(string _text, string _icon, bool _enabled)
	{
		this.text = _text;
		this.icon = _icon;
		this.enabled = _enabled;
	}
}
