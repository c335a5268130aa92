// Stands in for the NGUI library: UIEventListener, which hands the UI events of its object to delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public delegate void BoolDelegate(GameObject go, bool state);

	public delegate void FloatDelegate(GameObject go, float delta);

	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	/// <summary>
	/// Only these four events are handed on; NGUI's listener also has press, select, submit and
	/// other delegates.
	/// </summary>
	public VoidDelegate onClick;
	public BoolDelegate onHover;
	public FloatDelegate onScroll;
	public VectorDelegate onDrag;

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

	protected void OnScroll(float _delta)
	{
		if (this.onScroll != null)
		{
			this.onScroll(base.gameObject, _delta);
		}
	}

	protected void OnDrag(Vector2 _delta)
	{
		if (this.onDrag != null)
		{
			this.onDrag(base.gameObject, _delta);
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
