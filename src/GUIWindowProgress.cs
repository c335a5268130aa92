/*
 * Draws a centred progress window with one or two outlined text lines and a filled bar. Callers
 * drive it through SetText, SetTextLine2 and SetProgress. A text change sets a dirty flag, so
 * OnGUI measures the text only on the pass after a change. SetText also clears the second line and
 * the escape callback, so SetTextLine2 and SetESCDelegate must be called after it.
 */
using UnityEngine;

public class GUIWindowProgress : GUIWindow
{
	public delegate void OnEscapeClicked();

	private string text = string.Empty;

	private string textLine2;

	private float progress;

	private Vector2 textSize;

	private Vector2 textLine2Size;

	private GUIStyle progressStyle;

	private bool bSizeDirty;

	private OnEscapeClicked escapeDelegate;

	public static string ID = typeof(GUIWindowProgress).Name;

	public GUIWindowProgress()
		: this(ID)
	{
	}

	public GUIWindowProgress(string _id)
		: base(_id, 500, 60, _showTitle: true)
	{
		Texture2D texture2D = new Texture2D(1, 1);
		texture2D.SetPixel(0, 0, new Color(0.34f, 0.56f, 0.53f));
		texture2D.Apply();
		progressStyle = new GUIStyle();
		progressStyle.normal.background = texture2D;
	}

	public override void OnGUI(bool _inputActive)
	{
		base.OnGUI(_inputActive);
		// The window is re-centred every frame, so it follows screen size changes.
		SetPosition((Screen.width - windowRect.width) / 2f, (Screen.height - windowRect.height) / 2f);
		if (bSizeDirty)
		{
			bSizeDirty = false;
			textSize = GUIWindowManager.DefaultGUIStyle.CalcSize(new GUIContent(text));
			if (textLine2 != null)
			{
				textLine2Size = GUIWindowManager.DefaultGUIStyle.CalcSize(new GUIContent(textLine2));
			}
		}
		// The text is centred inside the 500-wide window: a measured width of 200 gives x = 150.
		Utils.DrawOutline(new Rect((500f - textSize.x) / 2f, 23f, 300f, 60f), text, GUIWindowManager.DefaultGUIStyle, Color.black, Color.white);
		if (textLine2 != null)
		{
			Utils.DrawOutline(new Rect((500f - textLine2Size.x) / 2f, 39f, 300f, 60f), textLine2, GUIWindowManager.DefaultGUIStyle, Color.black, Color.white);
		}
		// A negative progress hides the bar. Otherwise the fill is 450 * progress wide, so 0.5
		// draws 225 pixels inside a 1-pixel frame.
		if (progress >= 0f)
		{
			GUI.Box(new Rect(24f, 43f, 452f, 7f), string.Empty);
			GUI.Box(new Rect(25f, 44f, 450f * progress, 5f), string.Empty, progressStyle);
		}
	}

	public override void Update()
	{
		base.Update();
		// Fires only while a callback is set and the first player's Cancel action is released.
		if (escapeDelegate != null && PlayerInputManager.Instance.PlayerList[0] != null && PlayerInputManager.Instance.PlayerList[0].GUIActions.Cancel.WasReleased)
		{
			escapeDelegate?.Invoke();
		}
	}

	public override void OnOpen()
	{
		// A positive progress restarts at 0, while a negative value is kept so the bar stays
		// hidden.
		if (progress > 0f)
		{
			progress = 0f;
		}
	}

	public void SetProgress(float _progress)
	{
		progress = _progress;
		// Only the upper end is clamped; a value below zero passes through and hides the bar.
		if (progress > 1f)
		{
			progress = 1f;
		}
	}

	public void SetText(string _text)
	{
		text = _text;
		textLine2 = null;
		escapeDelegate = null;
		bSizeDirty = true;
	}

	public void SetTextLine2(string _text)
	{
		textLine2 = _text;
		bSizeDirty = true;
	}

	public void SetESCDelegate(OnEscapeClicked _escapeDelegate)
	{
		escapeDelegate = _escapeDelegate;
	}
}
