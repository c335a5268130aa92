// Stands in for the NGUI library: UIToggle, which keeps its checked value; a click (the OnClick message) flips it.
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public UIWidget activeSprite;
	public bool optionCanBeNone;

	private bool mValue;

	public bool value
	{
		get
		{
			return this.mValue;
		}
		set
		{
			this.mValue = value;
			if (this.activeSprite != null)
			{
				this.activeSprite.alpha = value ? 1f : 0f;
			}
		}
	}

	protected void OnClick()
	{
		if (base.enabled)
		{
			this.value = !this.value;
		}
	}
}
