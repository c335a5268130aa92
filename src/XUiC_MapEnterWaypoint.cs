/// <summary>
/// Connects the waypoint-name text input of its window group and, on submit, passes the typed name
/// to the map window's controller, which creates the waypoint.
/// </summary>
public class XUiC_MapEnterWaypoint : XUiController
{
	private XUiC_TextInput myTextInput;
	public XUiC_MapEnterWaypoint()
	{
	}
	public override void Init()
	{
		base.Init();
		this.myTextInput = (XUiC_TextInput)this.windowGroup.Controller.GetChildById("waypointName");
		if (this.myTextInput != null)
		{
			this.myTextInput.Text = string.Empty;
		}
		if (this.myTextInput != null)
		{
			this.myTextInput.OnChangeHandler += this.OnChange;
			this.myTextInput.OnSubmitHandler += this.OnSubmit;
		}
	}
	/// <summary>
	/// Assumes the window named windowMap is controlled by XUiC_MapArea.
	/// </summary>
	private void OnSubmit(XUiController _sender, string _text)
	{
		((XUiC_MapArea)XUi.Instance.GetWindow("windowMap").Controller).OnWaypointCreated(_text);
	}
	private void OnChange(XUiController _sender, string _text)
	{
	}
}
