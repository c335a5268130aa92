/*
 * Display-only row with no icon. It shows the localized key from metaData1, and its background
 * takes no clicks.
 */
using UnityEngine;

public class NGUIContextMenuItemText : ContextMenuItem
{
	public NGUIContextMenuItemText() : base()
	{
	}

	public override void PostInitialize()
	{
		this.backgroundHighlight.GetComponent<BoxCollider>().enabled = false;
	}

	protected override bool UseIcon()
	{
		return false;
	}

	protected override string GetText()
	{
		return (string)this.metaData.metaData1;
	}
}
