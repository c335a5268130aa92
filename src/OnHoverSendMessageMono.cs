/*
 * Forwards hover-enter and click events from this widget to another object; each click flips a
 * flag and sends its new state.
 */
using UnityEngine;

public class OnHoverSendMessageMono : MonoBehaviour
{
	public GameObject MessageTarget;

	bool sent;

	protected void OnHover(bool isOver)
	{
		if (isOver)
		{
			// Only entering the hover is forwarded; leaving is not.
			MessageTarget.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void OnClick()
	{
		sent = !sent;

		MessageTarget.SendMessage("OnClick", sent, SendMessageOptions.DontRequireReceiver);
	}
}
