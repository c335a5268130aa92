/*
 * Action row that takes the entered count off the menu's stack as a dragged stack and leaves the
 * rest in the grid slot.
 */
using UnityEngine;

public class NGUIContextMenuItemSplit : NGUIContextMenuItemCountAction
{
	public NGUIContextMenuItemSplit() : base()
	{
	}

	protected override bool ExecuteAction()
	{
		if (!base.ExecuteAction())
		{
			return true;
		}

		if (this.contextMenuLevelCountInput.IsInputDisabled())
		{
			return true;
		}

		int idx = this.contextMenuManager.GetItemContainer().Index;
		int _itemStackCount = this.contextMenuManager.GetItemStack().count;
		int _transferCount = this.contextMenuLevelCountInput.GetInputCount();
		// The transfer is clamped to the stack size. Example: a stack of 10 with input 4 gives a
		// transfer of 4 and a remainder of 6; input 15 gives a transfer of 10 and a remainder of
		// 0.
		_transferCount = (_transferCount <= _itemStackCount) ? _transferCount : _itemStackCount;
		int _remainStackCount = _itemStackCount - _transferCount;
		_remainStackCount = (_remainStackCount >= 0) ? _remainStackCount : 0;
		// The split-off part starts being dragged before the slot is updated.
		this.contextMenuManager.GetItem().StartDraggingItem(new ItemStack(this.contextMenuManager.GetItemStack().itemValue.Clone(), _transferCount));
		// A zero remainder becomes an empty stack, so the grid gets OnItemRemoved instead of
		// OnItemAdded.
		ItemStack _remainStack = (_remainStackCount <= 0) ? ItemStack.Empty.Clone() : new ItemStack(this.contextMenuManager.GetItemStack().itemValue.Clone(), _remainStackCount);

		this.contextMenuManager.GetItemContainer().grid.OnItemCountChanged(this.contextMenuManager.GetItemContainer().Index, _remainStack.count);

		if (!_remainStack.IsEmpty())
		{
			this.contextMenuManager.GetItemContainer().grid.OnItemAdded(this.contextMenuManager.GetItemContainer().Index, _remainStack);
		}
		else
		{
			this.contextMenuManager.GetItemContainer().grid.OnItemRemoved(this.contextMenuManager.GetItemContainer().Index);
		}

		this.contextMenuManager.GetItemContainer().grid.SetItemInSlot(this.contextMenuManager.GetItemContainer().Index, _remainStack);

		this.contextMenuManager.GetItemContainer().grid.UpdateContent();
		// The sound plays only when a game world with a local player exists.
		if (GameManager.Instance != null && GameManager.Instance.World != null && GameManager.Instance.World.GetLocalPlayer() != null)
		{
			Audio.Manager.PlayInsidePlayerHead("merge");
		}

		UIContextMenuManager.HideContextMenu();
		return true;
	}

	/// <summary>
	/// A count at or above the level's minimum enables the row's collider and white text; a lower
	/// count disables the collider and greys the text.
	/// </summary>
	protected void OnCountInputChange()
	{
		if (this.contextMenuLevelCountInput.GetInputCount() >= this.contextMenuLevelCountInput.GetMinInputCount())
		{
			this.backgroundHighlight.GetComponent<BoxCollider>().enabled = true;
			this.lblContent.color = new Color(1f, 1f, 1f);
		}
		else
		{
			this.backgroundHighlight.GetComponent<BoxCollider>().enabled = false;
			this.lblContent.color = this.disabledColor;
		}
	}

	protected override string GetText()
	{
		return "xuiContextMenuSplit";
	}
}
