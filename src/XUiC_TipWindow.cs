/*
 * The window that shows a journal tip: its title and text come from the tip's localization; the
 * event given with the tip fires when the window closes.
 */
public class XUiC_TipWindow : XUiController
{
	private string tip = string.Empty;

	private ToolTipEvent closeEvent;

	public static void ShowTip(string _tip, ToolTipEvent _closeEvent)
	{
		XUiC_TipWindow window = XUi.Instance.GetChildByType<XUiC_TipWindow>();
		window.tip = _tip;
		window.closeEvent = _closeEvent;
		GameManager.Instance.windowManager.Open(window.WindowGroup.ID, true);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		RefreshBindings(true);
	}

	public override void OnClose()
	{
		base.OnClose();
		ToolTipEvent closed = closeEvent;
		closeEvent = null;
		if (closed != null)
		{
			closed.HandleEvent();
		}
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		switch (_binding.FieldName)
		{
		case "title":
			_value = Localization.Get(string.Format("journalTip{0}", tip), Localization.QuestPrefix);
			return true;
		case "description":
			_value = Localization.Get(tip, Localization.QuestPrefix);
			return true;
		}
		return false;
	}
}
