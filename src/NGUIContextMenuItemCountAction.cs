/*
 * Base for rows whose action uses the count entered on a count-input level. The row is greyed and
 * unclickable while the level's input is disabled or below its minimum. Enter, keypad Enter or the
 * middle mouse button also run the action.
 */
using UnityEngine;

public class NGUIContextMenuItemCountAction : ContextMenuItem
{
	protected NGUIItemContextMenuLevelCountInput contextMenuLevelCountInput;

	public NGUIContextMenuItemCountAction() : base()
	{
	}

	/// <summary>
	/// Expects the level to be an NGUIItemContextMenuLevelCountInput. When its input is enabled,
	/// OnCountInputChange is added to the level's change event.
	/// </summary>
	public override void PostInitialize()
	{
		contextMenuLevelCountInput = this.contextMenuLevel as NGUIItemContextMenuLevelCountInput;

		if (contextMenuLevelCountInput.IsInputDisabled())
		{
			this.backgroundHighlight.GetComponent<BoxCollider>().enabled = false;
			this.lblContent.color = this.disabledColor;
		}
		else
		{
			contextMenuLevelCountInput.onCountInputChange.Add(new EventDelegate(this.OnCountInputChange));
		}
	}

	/// <summary>
	/// Example: with a minimum of 1, input 0 disables the collider and greys the text; input 1
	/// enables it again.
	/// </summary>
	protected virtual void OnCountInputChange()
	{
		if (contextMenuLevelCountInput.GetInputCount() >= contextMenuLevelCountInput.GetMinInputCount())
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

	protected virtual void OnGUI()
	{
		if (this.contextMenuManager.GetItem() == null || this.contextMenuManager.GetItem().GetItemStack() == null || this.contextMenuManager.GetItem().GetItemStack().IsEmpty())
		{
			UIContextMenuManager.HideContextMenu();
			return;
		}

		if (this.hasExecuted || this.contextMenuLevelCountInput.IsInputDisabled())
		{
			return;
		}

		if ((Event.current.type == EventType.keyDown && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) || (Event.current.type == EventType.mouseDown && Input.GetMouseButtonDown(2)))
		{
			// The result is assigned, not just set: an action returning false leaves hasExecuted
			// false, so the key can be pressed again.
			this.hasExecuted = this.ExecuteAction();
		}
	}

	protected override bool UseIcon()
	{
		return false;
	}
}
