/*
 * Holds the single stack placed next to a crafting grid for breakdown, and publishes itself
 * through the static Instance when it wakes. Drops are accepted only when the crafting grid allows
 * them and the item can be broken down. m_bItemPlacedByUser records whether the user put the item
 * in; it blocks stack splitting, and it is cleared when the item is removed or the content is set
 * to an empty first stack.
 */
using UnityEngine;

public class NGuiInvGridCrafted : NGuiInvGrid
{
	protected override void Awake()
	{
		base.Awake();
		NGuiInvGridCrafted.Instance = this;
		if (this.CraftingGrid)
		{
			this.craftingGrid = this.CraftingGrid.GetComponent<NGuiInvGrid>();
		}
	}

	public override bool IsDropEnabled()
	{
		if (!base.IsDropEnabled())
		{
			return false;
		}
		if (NGuiDragAndDropItemRoot.item == null)
		{
			return false;
		}
		// Refuses the drop when there is no crafting grid, or when that grid holds items while not
		// in Recipe breakdown mode.
		if (this.craftingGrid == null || (!this.craftingGrid.IsItemStackEmpty() && (this.craftingGrid as NGuiInvGridCrafting).ItemBreakDownType != NGuiInvGridCrafting.BreakdownType.Recipe))
		{
			return false;
		}
		bool hasBreakdownRecipe = false;
		hasBreakdownRecipe |= (CraftingManager.GetFirstScrapableRecipe(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue) != null);
		hasBreakdownRecipe |= (CraftingManager.GetFirstWeaponPartRecipe(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue) != null);
		// In Recipe mode any item is accepted; otherwise the item needs a scrap or weapon-part
		// recipe.
		return hasBreakdownRecipe || (this.craftingGrid as NGuiInvGridCrafting).ItemBreakDownType == NGuiInvGridCrafting.BreakdownType.Recipe;
	}

	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		this.m_bItemPlacedByUser = false;
	}

	public override void OnItemAdded(int _idx, ItemStack _itemStack)
	{
		// The clone replaces the whole content, so the grid keeps only this stack; it is marked as
		// placed by the user after the base handling.
		ItemStack itemStack = _itemStack.Clone();
		this.SetContent(new ItemStack[]
		{
			itemStack
		}, true);
		base.OnItemAdded(_idx, itemStack);
		this.m_bItemPlacedByUser = true;
	}

	public void SetContentNoUiUpdate(ItemStack[] _items)
	{
		// Swaps in the array without the UI refresh or the user-placed reset that SetContent
		// performs.
		this.items = _items;
	}

	public override void SetContent(ItemStack[] _items, bool _bResetPage)
	{
		if (_items.Length > 0 && _items[0].IsEmpty())
		{
			this.m_bItemPlacedByUser = false;
		}
		base.SetContent(_items, _bResetPage);
	}

	public void SetIsItemPlacedByUser(bool _isUserPlaced)
	{
		this.m_bItemPlacedByUser = _isUserPlaced;
	}

	public bool IsItemPlacedByUser()
	{
		return this.m_bItemPlacedByUser;
	}

	public override bool CanSplitStack()
	{
		return !this.m_bItemPlacedByUser;
	}

	private bool m_bItemPlacedByUser;

	public Transform CraftingGrid;

	private NGuiInvGrid craftingGrid;

	public static NGuiInvGridCrafted Instance;
}
