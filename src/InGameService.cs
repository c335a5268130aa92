/// <summary>
/// A service a trader sells (its name, icon, price and description); the info window tells it
/// whether it is on screen.
/// </summary>
public class InGameService
{
	public string Name;

	public string Icon;

	public int Price;

	public string Description;

	public bool IsVisible;

	public void VisibleChangedHandler(bool _isVisible)
	{
		IsVisible = _isVisible;
	}
}
