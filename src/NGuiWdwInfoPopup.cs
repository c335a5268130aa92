/*
 * A singleton tooltip popup that shows a header and body text near the mouse cursor after a short
 * delay. Show fills the labels, lays out and places the window, and schedules a fade-in 0.6
 * seconds of real time later. Update starts that fade once the time passes, then keeps the popup
 * following the cursor and re-laid out while it is visible. Update also hides the popup when no
 * modal window is open (once a GameManager has been found) or when no NGUI object is hovered.
 * Hiding resets the labels, deactivates the object and clears both the pending and visible flags.
 */
using System;
using UnityEngine;

public class NGuiWdwInfoPopup : SingletonMonoBehaviour<NGuiWdwInfoPopup>
{
	protected void Start()
	{
		// The panel starts fully transparent with its alpha tween disabled; it only becomes
		// visible once StartFadeIn enables and plays the tween.
		GetComponent<UIPanel>().alpha = 0f;
		GetComponent<TweenAlpha>().enabled = false;
		// The label fonts set up in the scene are captured here so Show can give the content label
		// either font, depending on UseHeaderFontForContent.
		headerFont = uiHeader.trueTypeFont;
		contentFont = uiContent.trueTypeFont;
	}
	
	protected void Update()
	{
		// gameManager is only assigned in Show, so this check does nothing before the first Show.
		if (gameManager != null && gameManager.windowManager != null)
		{
			if (!gameManager.windowManager.IsModalWindowOpen())
			{
				HideNow();
			}
		}
		// The popup is hidden on any frame when the pointer is not over an NGUI object.
		if (UICamera.hoveredObject == null)
		{
			HideNow();
		}
		// Real time is used, so the delay is unaffected by Time.timeScale; for example, Show at
		// realtime 10.0 fades in on the first frame at or after 10.6.
		if (isShowPending && Time.realtimeSinceStartup >= showTime)
		{
			StartFadeIn();
			isShowPending = false;
		}
		if (isVisible)
		{
			UpdatePosition();
			ResizeWindow();
		}
	}
	
	public string Header
	{
		get
		{
			if (uiHeader != null)
			{
				return uiHeader.text;
			}
			return string.Empty;
		}
		set
		{
			if (uiHeader != null)
			{
				uiHeader.text = value;
				ResizeWindow();
				UpdatePosition();
			}
		}
	}
	
	public string Content
	{
		get
		{
			if (uiContent != null)
			{
				return uiContent.text;
			}
			return string.Empty;
		}
		set
		{
			if (uiContent != null)
			{
				uiContent.text = value;
				// Only one trailing newline is removed, e.g. "a\nb\n\n" becomes "a\nb\n".
				if (uiContent.text.EndsWith("\n"))
				{
					uiContent.text = uiContent.text.Substring(0, uiContent.text.Length - 1);
				}
				ResizeWindow();
				UpdatePosition();
			}
		}
	}
	
	public void Show(string _header, string _content)
	{
		base.transform.gameObject.SetActive(true);
		gameManager = (UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager);
		uiHeader.text = _header;
		uiContent.text = _content;
		uiContent.trueTypeFont = ((!UseHeaderFontForContent) ? contentFont : headerFont);
		if (uiContent.text.EndsWith("\n"))
		{
			uiContent.text = uiContent.text.Substring(0, uiContent.text.Length - 1);
		}
		ResizeWindow();
		UpdatePosition();
		GetComponent<UIPanel>().alpha = 0f;
		// The window is laid out at alpha 0 now, and the fade is deferred until showTime.
		isShowPending = true;
		isVisible = false;
		showTime = Time.realtimeSinceStartup + ShowDelay;
	}
	
	private void StartFadeIn()
	{
		isVisible = true;
		TweenAlpha fadeTween = GetComponent<TweenAlpha>();
		fadeTween.enabled = true;
		fadeTween.ResetToBeginning();
		fadeTween.Play(true);
	}
	
	public void Hide()
	{
		uiHeader.text = string.Empty;
		// Content is set to a non-empty placeholder, so ResizeWindow lays out the no-header case.
		uiContent.text = "Contents";
		ResizeWindow();
		UpdatePosition();
		base.transform.gameObject.SetActive(false);
		isVisible = false;
		isShowPending = false;
	}
	
	public void HideNow()
	{
		uiHeader.text = string.Empty;
		uiContent.text = "Contents";
		ResizeWindow();
		UpdatePosition();
		base.transform.gameObject.SetActive(false);
		isVisible = false;
		isShowPending = false;
	}
	
	protected void ResizeWindow()
	{
		uiHeader.transform.localPosition = new Vector3(136f, -22f, uiContent.transform.localPosition.z);
		uiContent.transform.localPosition = new Vector3(8f, -49f, uiContent.transform.localPosition.z);
		if (uiHeader.text == null || uiHeader.text.Length == 0 || uiHeader.text.Equals(string.Empty))
		{
			uiContent.transform.localPosition = new Vector3(12f, -8f, uiContent.transform.localPosition.z);
		}
		Vector3 localPosition = uiHeader.transform.localPosition;
		// Example with a header: content 40 high at y -49 gives a height of 40+49+10 = 99; content
		// 200 wide at x 8 (wider than the header) gives a width of 200+16+4 = 220, otherwise the
		// width is the header width + 32.
		int height = uiContent.height + (int)uiContent.transform.localPosition.y * -1 + 10;
		int width = (uiContent.width <= uiHeader.width) ? (uiHeader.width + 32) : (uiContent.width + (int)uiContent.transform.localPosition.x * 2 + 4);
		if (uiHeader.text == null || uiHeader.text.Length == 0 || uiHeader.text.Equals(string.Empty))
		{
			// With no header, content sits at y -8, so this adds -8+8 = 0 to the height; content
			// 200 wide at x 12 ends up 200+24+4-6 = 222 wide.
			height += (int)uiContent.transform.localPosition.y + 8;
			width -= 6;
		}
		else if (uiContent.text == null || uiContent.text.Length == 0 || uiContent.text.Equals(string.Empty))
		{
			// Header only: the background fits the header alone, and the header is raised to y
			// -19.
			height = uiHeader.height + 10;
			width = uiHeader.width + 16;
			localPosition.y = -19f;
		}
		uiBackground.width = width;
		uiBackground.height = height;
		// The divider appears only when both texts are non-empty, and its width leaves a margin
		// equal to its x offset on each side.
		uiDivider.gameObject.SetActive(uiHeader.text.Length > 0 && uiContent.text.Length > 0);
		uiDivider.width = width - (int)uiDivider.transform.localPosition.x * 2;
		// The header is centred horizontally on the background.
		localPosition.x = (float)width * 0.5f;
		uiHeader.transform.localPosition = localPosition;
	}
	
	protected void UpdatePosition()
	{
		if (!base.transform.gameObject.activeSelf)
		{
			// An inactive popup is parked far below the visible area.
			base.transform.localPosition = new Vector3(0f, -9000f, 0f);
		}
		else
		{
			// Screen pixels are shifted to a centred origin, offset 32 right and 32 down, then
			// scaled; for example, a 1920x1080 screen with the mouse at (960,540) and a factor of
			// 1 gives (32,-32).
			base.transform.localPosition = new Vector3((Input.mousePosition.x - (float)(Screen.width / 2) + 32f) * GetPixelRatioFactor(), (Input.mousePosition.y - (float)(Screen.height / 2) - 32f) * GetPixelRatioFactor(), -50f);
			float rightEdge = (float)uiBackground.width + base.transform.localPosition.x;
			float bottomEdge = base.transform.localPosition.y - (float)uiBackground.height;
			if (rightEdge > (float)(Screen.width / 2))
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x - (float)uiBackground.width * base.transform.localScale.y, base.transform.localPosition.y, base.transform.localPosition.z);
			}
			if (bottomEdge < (float)(-(Screen.height / 2)))
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y + (float)uiBackground.height * base.transform.localScale.y, base.transform.localPosition.z);
			}
		}
	}
	
	public float GetPixelRatioFactor()
	{
		// The cached factor is refreshed on the first call (while it is still 0) and whenever the
		// screen height changes.
		if (pixelRatioFactor == 0f || Screen.height != lastScreenHeight)
		{
			pixelRatioFactor = uiRoot.pixelSizeAdjustment;
			lastScreenHeight = Screen.height;
		}
		return pixelRatioFactor;
	}

	private const float ShowDelay = 0.6f;

	public UILabel uiHeader;
	public UILabel uiContent;
	public UISprite uiBackground;
	public UISprite uiDivider;
	public UIRoot uiRoot;
	
	private float pixelRatioFactor;
	private int lastScreenHeight;
	public bool UseHeaderFontForContent;
	private GameManager gameManager;
	private bool isVisible;
	private bool isShowPending;
	private float showTime;
	private Font headerFont;
	private Font contentFont;
}
