/// <summary>
/// One row of the popup menu: it shows its entry's text and icon ("text", "icon", "enabled"
/// bindings), widens the menu to fit the text and runs the entry when pressed.
/// </summary>
public class XUiC_PopupMenuItem : XUiController
{
	private MenuItemEntry itemEntry;

	public MenuItemEntry ItemEntry
	{
		get
		{
			return itemEntry;
		}
		set
		{
			itemEntry = value;
			if (itemEntry != null)
			{
				// About ten units per character.
				XUiC_PopupMenu.Current.AssignMenuWidth(itemEntry.Text.Length * 10);
			}
			RefreshBindings(false);
		}
	}

	public override void Init()
	{
		base.Init();
		viewComponent.EventOnPress = true;
		viewComponent.EventOnHover = true;
	}

	public void SetWidth(int _width)
	{
		viewComponent.Size = new Vector2i(_width, viewComponent.Size.y);
	}

	protected override void OnPressed(OnPressEventArgs _e)
	{
		base.OnPressed(_e);
		if (itemEntry != null && itemEntry.IsEnabled)
		{
			itemEntry.HandleItemClicked();
			XUiC_PopupMenu.Current.ClearItems();
		}
	}

	protected override void OnHovered(OnHoverEventArgs _e)
	{
		base.OnHovered(_e);
		XUiC_PopupMenu.Current.IsOver = _e.IsOver;
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		switch (_binding.FieldName)
		{
		case "text":
			_value = (itemEntry == null) ? string.Empty : itemEntry.Text;
			return true;
		case "icon":
			_value = (itemEntry == null) ? string.Empty : itemEntry.IconName;
			return true;
		case "enabled":
			_value = (itemEntry != null && itemEntry.IsEnabled).ToString();
			return true;
		default:
			return false;
		}
	}
}
