/*
 * Empty gap row with no text and no icon sprite; its background is deactivated in PostInitialize.
 */
using UnityEngine;

public class NGUIContextMenuItemSpacer : ContextMenuItem
{
	public NGUIContextMenuItemSpacer() : base()
	{
	}

	public override void PostInitialize()
	{
		this.backgroundHighlight.gameObject.SetActive(false);
	}

	protected override string GetIconSpriteName()
	{
		return string.Empty;
	}

	protected override string GetText()
	{
		return string.Empty;
	}
}
