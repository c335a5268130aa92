/*
 * A colour choice over a palette: each click picks the palette's next colour and tells the click
 * delegate, which reads Value.
 */
using UnityEngine;

public class NGuiColorPicker : NGuiButtonOnClickHandler
{
	public Color[] Colors = new Color[0];

	public Color Value = Color.white;

	public override void OnClick()
	{
		if (Colors.Length > 0)
		{
			Value = Colors[(System.Array.IndexOf(Colors, Value) + 1) % Colors.Length];
		}
		base.OnClick();
	}
}
