using InControl;

/// <summary>
/// An entry of an NGuiActionList: its text, icon, tooltip and hotkey, whether it toggles, and
/// delegates that say whether it is checked, enabled and visible and that run on click, double
/// click and selection. The button showing it (its UI interface) is refreshed by UpdateUI.
/// </summary>
public class NGuiAction
{
	public delegate void OnClickActionDelegate();

	public delegate void OnDoubleClickActionDelegate();

	public delegate void OnSelectActionDelegate(bool _bSelected);

	public delegate bool IsCheckedDelegate();

	public delegate bool IsEnabledDelegate();

	public delegate bool IsVisibleDelegate();

	// The blank line between groups of a list.
	public static readonly NGuiAction Separator = new NGuiAction(string.Empty, null);

	private string text;

	private readonly string icon;

	private string tooltip;

	private readonly bool bToggle;

	private readonly PlayerAction hotkey;

	private bool bEnabled = true;

	private bool bChecked;

	private OnClickActionDelegate clickActionDelegate;

	private OnDoubleClickActionDelegate doubleClickActionDelegate;

	private OnSelectActionDelegate selectActionDelegate;

	private IsCheckedDelegate isCheckedDelegate;

	private IsEnabledDelegate isEnabledDelegate;

	private IsVisibleDelegate isVisibleDelegate;

	private NGuiActionUIInterface uiInterface;

	public NGuiAction(string _text, PlayerAction _hotkey) : this(_text, null, null, false, _hotkey)
	{
	}

	public NGuiAction(string _text, string _icon, bool _bToggle) : this(_text, _icon, null, _bToggle, null)
	{
	}

	public NGuiAction(string _text, string _icon, string _tooltip, bool _bToggle, PlayerAction _hotkey)
	{
		text = _text;
		icon = _icon;
		tooltip = _tooltip;
		bToggle = _bToggle;
		hotkey = _hotkey;
	}

	public NGuiAction SetClickActionDelegate(OnClickActionDelegate _delegate)
	{
		clickActionDelegate = _delegate;
		return this;
	}

	public NGuiAction SetDoubleClickActionDelegate(OnDoubleClickActionDelegate _delegate)
	{
		doubleClickActionDelegate = _delegate;
		return this;
	}

	public NGuiAction SetSelectActionDelegate(OnSelectActionDelegate _delegate)
	{
		selectActionDelegate = _delegate;
		return this;
	}

	public NGuiAction SetIsCheckedDelegate(IsCheckedDelegate _delegate)
	{
		isCheckedDelegate = _delegate;
		return this;
	}

	public NGuiAction SetIsEnabledDelegate(IsEnabledDelegate _delegate)
	{
		isEnabledDelegate = _delegate;
		return this;
	}

	public NGuiAction SetIsVisibleDelegate(IsVisibleDelegate _delegate)
	{
		isVisibleDelegate = _delegate;
		return this;
	}

	public NGuiAction SetTooltip(string _tooltip)
	{
		tooltip = _tooltip;
		return this;
	}

	public void SetText(string _text)
	{
		text = _text;
		UpdateUI();
	}

	public void SetEnabled(bool _bEnabled)
	{
		bEnabled = _bEnabled;
		UpdateUI();
	}

	public void SetUIInterface(NGuiActionUIInterface _uiInterface)
	{
		uiInterface = _uiInterface;
	}

	public void UpdateUI()
	{
		if (uiInterface != null)
		{
			uiInterface.UpdateUI();
		}
	}

	public void OnClick()
	{
		if (!IsEnabled())
		{
			return;
		}
		if (clickActionDelegate != null)
		{
			clickActionDelegate();
		}
		UpdateUI();
	}

	public void OnDoubleClick()
	{
		if (IsEnabled() && doubleClickActionDelegate != null)
		{
			doubleClickActionDelegate();
		}
	}

	// A toggle without a checked delegate keeps its own state: it is checked while selected.
	public void OnSelect(bool _bSelected)
	{
		bChecked = _bSelected;
		if (selectActionDelegate != null)
		{
			selectActionDelegate(_bSelected);
		}
		UpdateUI();
	}

	public bool IsChecked()
	{
		return isCheckedDelegate != null ? isCheckedDelegate() : bChecked;
	}

	public bool IsEnabled()
	{
		return bEnabled && (isEnabledDelegate == null || isEnabledDelegate());
	}

	public bool IsActive()
	{
		return isVisibleDelegate == null || isVisibleDelegate();
	}

	public bool IsToggle()
	{
		return bToggle;
	}

	public string GetText()
	{
		return Localization.Get(text);
	}

	public string GetIcon()
	{
		return icon;
	}

	public string GetTooltip()
	{
		return tooltip != null ? Localization.Get(tooltip) : null;
	}

	public PlayerAction GetHotkey()
	{
		return hotkey;
	}

	// The hotkey's first binding, as the button shows it after the text.
	public string GetHotKeyAsString()
	{
		return (hotkey != null && hotkey.Bindings.Count > 0) ? hotkey.Bindings[0].Name : string.Empty;
	}

	// Columns of a list row beyond the text; a plain action has none.
	public virtual int GetColumnCount()
	{
		return 0;
	}

	public virtual string GetColumnText(int _col)
	{
		return null;
	}

	public virtual string GetColumnIcon(int _col)
	{
		return null;
	}
}
