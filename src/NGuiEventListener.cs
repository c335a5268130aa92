/*
 * Extends NGUI's event listener with a tooltip callback. Get returns the listener already on an
 * object or adds one, and OnTooltip forwards the show flag together with that object.
 */
using UnityEngine;

public class NGuiEventListener : UIEventListener
{
	public UIEventListener.BoolDelegate onTooltip;

	protected void OnTooltip(bool show)
	{
		if (this.onTooltip != null)
		{
			this.onTooltip(base.gameObject, show);
		}
	}

	public static NGuiEventListener Get(GameObject go)
	{
		NGuiEventListener nGuiEventListener = go.GetComponent<NGuiEventListener>();
		if (nGuiEventListener == null)
		{
			nGuiEventListener = go.AddComponent<NGuiEventListener>();
		}
		return nGuiEventListener;
	}
}
