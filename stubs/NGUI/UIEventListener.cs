// Stands in for the NGUI library: UIEventListener, which hands the UI events of its object to delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onHover;

	protected void OnClick()
	{
		if (this.onClick != null)
		{
			this.onClick(base.gameObject);
		}
	}

	protected void OnHover(bool _isOver)
	{
		if (this.onHover != null)
		{
			this.onHover(base.gameObject, _isOver);
		}
	}

	public static UIEventListener Get(GameObject _go)
	{
		UIEventListener listener = _go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = _go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
