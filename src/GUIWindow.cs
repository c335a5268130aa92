using UnityEngine;

/// <summary>
/// A window of the window manager: opened and closed by its id, drawn each OnGUI while open and
/// updated each frame. The manager sets windowManager when the window is added.
/// </summary>
public class GUIWindow
{
	internal readonly string id;

	public Rect windowRect;

	public GUIWindowManager windowManager;

	// The window takes keyboard input (the console's text field sets it while open).
	public bool isInputActive;

	protected bool bDrawBackground;

	public GUIWindow(string _id) : this(_id, new Rect(), false)
	{
	}

	// A window of the given size, centred on the screen; with _showTitle it draws its titled box.
	public GUIWindow(string _id, int _w, int _h, bool _showTitle) : this(_id, new Rect((Screen.width - _w) / 2, (Screen.height - _h) / 2, _w, _h), _showTitle)
	{
	}

	public GUIWindow(string _id, Rect _rect) : this(_id, _rect, false)
	{
	}

	public GUIWindow(string _id, Rect _rect, bool _bDrawBackground)
	{
		id = _id;
		windowRect = _rect;
		bDrawBackground = _bDrawBackground;
	}

	public virtual void OnGUI(bool _inputActive)
	{
		if (bDrawBackground)
		{
			GUI.Box(new Rect(0f, 0f, windowRect.width, windowRect.height), id);
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnOpen()
	{
	}

	public virtual void OnClose()
	{
	}

	public void SetPosition(float _x, float _y)
	{
		windowRect = new Rect(_x, _y, windowRect.width, windowRect.height);
	}

	public void SetSize(float _w, float _h)
	{
		windowRect = new Rect(windowRect.x, windowRect.y, _w, _h);
	}

	protected bool GUIButton(Rect _rect, string _text)
	{
		return GUI.Button(_rect, Localization.Get(_text, string.Empty));
	}

	protected bool GUIToggle(Rect _rect, bool _value, string _text)
	{
		return GUI.Toggle(_rect, _value, Localization.Get(_text, string.Empty));
	}

	protected bool GUILayoutButton(string _text, params GUILayoutOption[] _options)
	{
		return GUILayout.Button(Localization.Get(_text, string.Empty), _options);
	}

	protected bool GUILayoutToggle(bool _value, string _text, params GUILayoutOption[] _options)
	{
		return GUILayout.Toggle(_value, Localization.Get(_text, string.Empty), _options);
	}
}
