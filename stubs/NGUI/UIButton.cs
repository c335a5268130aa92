// Stands in for the NGUI library: UIButton; a click (the OnClick message) runs its onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	// A button with a collider is enabled while its collider is.
	public bool isEnabled
	{
		get
		{
			if (!base.enabled)
			{
				return false;
			}
			Collider c = base.GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			if (this.isEnabled == value)
			{
				return;
			}
			Collider c = base.GetComponent<Collider>();
			if (c != null)
			{
				c.enabled = value;
			}
			else
			{
				base.enabled = value;
			}
			this.SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public override void SetState(State _state, bool _instant)
	{
		base.SetState(_state, _instant);
		string name = this.normalSprite;
		if (_state == State.Hover)
		{
			name = this.hoverSprite;
		}
		else if (_state == State.Pressed)
		{
			name = this.pressedSprite;
		}
		else if (_state == State.Disabled)
		{
			name = this.disabledSprite;
		}
		UISprite sprite = base.GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(name))
		{
			sprite.spriteName = name;
		}
	}

	protected virtual void OnClick()
	{
		if (this.isEnabled)
		{
			EventDelegate.Execute(this.onClick);
		}
	}
}
