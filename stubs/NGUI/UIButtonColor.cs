// Stands in for the NGUI library: UIButtonColor, which keeps the button's state (hover, pressed...) and its hover colour; nothing is drawn.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);

	protected State mState = State.Normal;

	public virtual void SetState(State _state, bool _instant)
	{
		this.mState = _state;
	}
}
