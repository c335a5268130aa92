/*
 * Row driven by metadata: metaData1 is the level type to open, metaData2 the text key, metaData3
 * the icon sprite name and metaData4 an optional callback. The callback runs each time navigation
 * data is built.
 */
using UnityEngine;

public class NGUIContextMenuItemNavigator : ContextMenuItem
{
	public NGUIContextMenuItemNavigator() : base()
	{
	}

	protected override NavigationData GetNavigationData()
	{
		if (this.metaData.metaData4 != null)
		{
			((System.Action)this.metaData.metaData4)();
		}

		return new NavigationData((System.Type)this.metaData.metaData1);
	}

	protected override bool IsNavigator()
	{
		// Without a target type, the row is a plain label with no arrow.
		return this.metaData.metaData1 != null;
	}

	protected override bool UseIcon()
	{
		return this.metaData.metaData3 != null && ((string)this.metaData.metaData3).Length > 0;
	}

	protected override string GetIconSpriteName()
	{
		return (string)this.metaData.metaData3;
	}

	protected override string GetText()
	{
		return (string)this.metaData.metaData2;
	}
}
