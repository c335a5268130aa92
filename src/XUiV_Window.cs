/*
 * Builds an NGUI panel at zero alpha, parents the window under an overlay node chosen by the
 * anchor or parent attribute, and moves the panel's alpha toward a target on each update. OnOpen
 * resets the timers so alpha stays at zero through the open delay and then eases to one. OnClose
 * sets alpha to zero at once.
 */
using UnityEngine;

public class XUiV_Window : XUiView
{
	private string anchor;

	public UIPanel Panel;

	private float targetAlpha;

	private float fadeTime;

	private float delayTime;

	private float fadeDuration = 0.05f;

	private float openDelay = 0.1f;

	public string Anchor
	{
		get
		{
			return this.anchor;
		}
		set
		{
			this.anchor = value;
			this.isDirty = true;
		}
	}

	public XUiV_Window(string _id)
		: base(_id)
	{
	}

	public override void InitView()
	{
		base.InitView();
		this.Panel = this.uiTransform.gameObject.AddComponent<UIPanel>();
		// The panel draws one depth above the view's own Depth.
		this.Panel.depth = base.Depth + 1;
		this.Panel.alpha = 0f;
	}

	protected override void setRootNode()
	{
		if (this.rootNode == null)
		{
			// A root node already set by the parent attribute takes the else branch instead.
			this.rootNode = GameObject.Find("XUi/Overlay/" + this.Anchor).transform;
			base.setRootNode();
		}
		else if (this.uiTransform != null)
		{
			this.uiTransform.parent = this.rootNode;
			if (this.rootNode.GetComponent<UITable>() != null)
			{
				this.rootNode.GetComponent<UITable>().repositionNow = true;
			}
			this.IsVisible = true;
			this.uiTransform.gameObject.layer = 12;
			this.uiTransform.localScale = Vector3.one;
			this.uiTransform.localPosition = new Vector3(this.position.x, (float)this.position.y, 0f);
		}
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (delayTime < openDelay)
		{
			delayTime += _dt;
		}
		// Checked again so the frame on which the delay is reached already fades; with _dt 0.05,
		// that is the second frame.
		if (delayTime < openDelay)
		{
			return;
		}
		// Clamping keeps the lerp factor at most 1; it starts at 0, so the first fading frame
		// leaves alpha unchanged.
		if (fadeTime > fadeDuration)
		{
			fadeTime = fadeDuration;
		}
		Panel.alpha = Mathf.Lerp(Panel.alpha, targetAlpha, fadeTime / fadeDuration);
		fadeTime += _dt;
	}

	public override void UpdateData()
	{
		if (this.uiTransform != null)
		{
			this.setRootNode();
		}
		base.UpdateData();
		this.Panel.SetDirty();
		this.isDirty = false;
	}

	public override bool ParseAttribute(string attribute, string value, XUiController _parent)
	{
		// Attributes the base class accepts are never checked here.
		bool result = base.ParseAttribute(attribute, value, _parent);
		if (!result)
		{
			switch (attribute)
			{
			case "anchor":
				this.Anchor = value;
				return true;
			case "parent":
			{
				Transform overlay = GameObject.Find("XUi/Overlay").transform;
				// An empty value leaves rootNode unchanged.
				if (value != string.Empty)
				{
					rootNode = overlay.FindInChilds(value);
				}
				return true;
			}
			default:
				return false;
			}
		}
		return result;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		this.Panel.alpha = 0f;
		this.targetAlpha = 1f;
		this.fadeTime = 0f;
		this.delayTime = 0f;
	}

	public override void OnClose()
	{
		base.OnClose();
		this.Panel.alpha = 0f;
		this.targetAlpha = 0f;
		// With both timers at their maximum, the next update lerps with factor 1 and holds alpha
		// at zero.
		this.fadeTime = this.fadeDuration;
		this.delayTime = this.openDelay;
	}
}
