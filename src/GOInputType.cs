/// <summary>
/// How a game option is entered in the UI: from a dropdown at 0 or a textbox at 1.
/// </summary>
public enum GOInputType
{
	Dropdown,
	Textbox
}
