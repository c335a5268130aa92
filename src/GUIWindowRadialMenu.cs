/// <summary>
/// Forwards opening and closing of this untitled zero-size window to the NGUI radial menu, drawing
/// nothing itself.
/// </summary>
public class GUIWindowRadialMenu : GUIWindow
{
	private GameManager gameManager;

	public static string ID = typeof(GUIWindowRadialMenu).Name;

	public GUIWindowRadialMenu(GameManager _gm) : base(ID, 0, 0, _showTitle: false)
	{
		gameManager = _gm;
	}

	public override void OnOpen()
	{
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.RadialMenu);
	}

	public override void OnClose()
	{
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.RadialMenu);
	}
}
