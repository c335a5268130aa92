/*
 * Context menu entry labelled Compare with its own icon; once the base check passes, its action
 * returns false.
 */
using UnityEngine;
using Audio;

public class NGUIContextMenuItemCompare : ContextMenuItem
{
	protected override bool ExecuteAction()
	{
		if (!base.ExecuteAction())
			return true;
		return false;
	}

	protected override string GetIconSpriteName()
	{
		return "ba_Compare";
	}

	protected override string GetText()
	{
		return Localization.Get("xuiContextmenuCompare", string.Empty);
	}
}
