/// <summary>
/// A rectangle with its own NGUI panel, drawn one depth above the view it sits in.
/// </summary>
public class XUiV_Panel : XUiView
{
	private UIPanel panel;

	public XUiV_Panel(string _id)
		: base(_id)
	{
	}

	public override void InitView()
	{
		base.InitView();
		panel = uiTransform.gameObject.AddComponent<UIPanel>();
		panel.depth = Depth + 1;
	}
}
