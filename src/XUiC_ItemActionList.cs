/*
 * The action buttons (children with id "action") under an item, recipe or trader slot. The list
 * builds the actions that fit what was chosen, shows each one's icon on a button and runs it when
 * its button is pressed (or tells why not when it is disabled).
 */
using System.Collections.Generic;

public class XUiC_ItemActionList : XUiController
{
	public enum ItemActionListTypes
	{
		None,
		Crafting,
		Item,
		Equipment,
		Creative,
		Part,
		Trader,
		Skill
	}

	private readonly List<BaseItemActionEntry> entries = new List<BaseItemActionEntry>();

	private XUiController[] buttons;

	public override void Init()
	{
		base.Init();
		buttons = GetChildrenById("action");
		for (int i = 0; i < buttons.Length; i++)
		{
			int index = i;
			buttons[i].OnPress += delegate
			{
				activate(index);
			};
		}
	}

	public void SetCraftingActionList(ItemActionListTypes _actionListType, XUiController _itemController)
	{
		entries.Clear();
		switch (_actionListType)
		{
		case ItemActionListTypes.Crafting:
			entries.Add(new ItemActionEntryCraft(_itemController));
			break;
		case ItemActionListTypes.Item:
			if (_itemController is XUiC_ItemStack)
			{
				entries.Add(new ItemActionEntryTake(_itemController));
				entries.Add(new ItemActionEntryRepair(_itemController));
				entries.Add(new ItemActionEntryScrap(_itemController));
			}
			break;
		case ItemActionListTypes.Equipment:
		case ItemActionListTypes.Creative:
		case ItemActionListTypes.Part:
			entries.Add(new ItemActionEntryTake(_itemController));
			break;
		case ItemActionListTypes.Trader:
			entries.Add(new ItemActionEntryResetPrice(_itemController));
			break;
		}
		RefreshActionList();
	}

	/// <summary>
	/// Services have no actions of their own; the list is emptied.
	/// </summary>
	public void SetServiceActionList(InGameService _service, XUiController _controller)
	{
		entries.Clear();
		RefreshActionList();
	}

	public void RefreshActionList()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			bool shown = i < entries.Count;
			if (shown)
			{
				entries[i].RefreshEnabled();
				((XUiV_Sprite)buttons[i].ViewComponent).SpriteName = entries[i].IconName;
			}
			buttons[i].ViewComponent.IsVisible = shown;
		}
	}

	private void activate(int _index)
	{
		if (_index >= entries.Count)
		{
			return;
		}
		if (entries[_index].Enabled)
		{
			entries[_index].OnActivated();
		}
		else
		{
			entries[_index].OnDisabledActivate();
		}
		RefreshActionList();
	}
}
