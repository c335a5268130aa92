// Stands in for the NGUI library: UILabel, which keeps its text and settings; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight
	}

	public Font trueTypeFont;
	public Effect effectStyle;
	public Overflow overflowMethod;
	public NGUIText.Alignment alignment;

	private string mText = string.Empty;

	public string text
	{
		get
		{
			return this.mText;
		}
		set
		{
			this.mText = value ?? string.Empty;
		}
	}
}
