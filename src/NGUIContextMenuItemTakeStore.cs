/*
 * Action row that moves the menu's whole stack to the quick take target and plays a take sound. It
 * is labelled Skip or Take according to the bool in metaData1.
 */
using UnityEngine;

public class NGUIContextMenuItemTakeStore : ContextMenuItem
{
	public NGUIContextMenuItemTakeStore() : base()
	{
	}

	protected override bool ExecuteAction()
	{
		if (!base.ExecuteAction())
		{
			return true;
		}

		NGuiDragAndDropItem item = this.contextMenuManager.GetItem();
		NGuiDragAndDropContainer container = this.contextMenuManager.GetItemContainer();

		// Nothing moves if the grid forbids dragging, is locked, or the item is already being
		// dragged.
		if (item == null || container == null || !container.grid.IsDragEnabled() || container.grid.IsLocked() || item.IsDragging())
			return false;

		bool res = item.MoveItemToQuickTakeTarget(item.GetItemStack().count);

		// Plays the grid's TakeSound first; otherwise plays the UIButtonSound on the item, if
		// there is one.
		if (container != null && container.grid != null && container.grid.TakeSound != null)
		{
			AudioSource audioSource = NGUITools.PlaySound(container.grid.TakeSound);
		}
		else
		{
			// if no SoundClip is specified
			UIButtonSound snd = item.transform.GetComponent<UIButtonSound>();
			if (snd != null)
			{
				AudioSource audioSource = NGUITools.PlaySound(snd.audioClip, snd.volume, snd.pitch);
			}
		}

		return true;
	}

	protected override string GetIconSpriteName()
	{
		return (bool)this.metaData.metaData1 ? "ui_game_symbol_skip" : "ui_game_symbol_arrow_left";
	}

	protected override string GetText()
	{
		return (bool)this.metaData.metaData1 ? "xuiContextMenuSkip" : "xuiContextMenuTake";
	}
}
