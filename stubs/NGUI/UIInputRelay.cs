// Stands in for the NGUI library: UIInputRelay, which passes the hover, press and click events of its object on to the receiver.
using UnityEngine;

public class UIInputRelay : MonoBehaviour
{
	public MonoBehaviour receiver;

	protected void OnHover(bool _isOver)
	{
		if (this.receiver != null)
		{
			this.receiver.SendMessage("OnHover", _isOver, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void OnPress(bool _isPressed)
	{
		if (this.receiver != null)
		{
			this.receiver.SendMessage("OnPress", _isPressed, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void OnClick()
	{
		if (this.receiver != null)
		{
			this.receiver.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
