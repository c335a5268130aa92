/*
 * Read-only ingredient row whose pre-text, taken from metaData2, holds two slash-separated
 * integers. The row is greyed when the first is less than the second, for example 2/5.
 */
using UnityEngine;

public class NGUIContextMenuItemCraftIngredient : NGUIContextMenuItemText
{
	public NGUIContextMenuItemCraftIngredient() : base()
	{
	}

	public override void PostInitialize()
	{
		this.backgroundHighlight.GetComponent<BoxCollider>().enabled = false;

		string[] _split = this.GetPreText().Split('/');

		if (System.Convert.ToInt32(_split[0]) < System.Convert.ToInt32(_split[1]))
		{
			this.lblContent.color = this.disabledColor;
			this.lblPreContent.color = this.disabledColor;
		}
	}

	/// <summary>
	/// Non-empty, so that the pre-text label is shown and laid out.
	/// </summary>
	protected override string UsePreText()
	{
		return "[ ";
	}

	protected override string GetPreText()
	{
		return (string)this.metaData.metaData2;
	}
}
