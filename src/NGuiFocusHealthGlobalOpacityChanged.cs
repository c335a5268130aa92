/*
 * Keeps the alpha of two health background sprites equal to the global background opacity and
 * leaves their RGB unchanged. Awake finds the children HealthIconBg and HealthBackground. Update
 * compares against the last applied value and rewrites the colours only when it changes.
 */
using UnityEngine;

public class NGuiFocusHealthGlobalOpacityChanged : MonoBehaviour
{
	private Transform myTransform;

	private UISprite healthContainer;

	private UISprite healthIconContainer;

	/// <summary>
	/// Starting at -1 makes the first Update apply the opacity unless that opacity is exactly -1.
	/// </summary>
	private float lastOpacity = -1f;

	protected void Awake()
	{
		this.myTransform = base.gameObject.transform;
		this.healthIconContainer = this.myTransform.FindChild("HealthIconBg").GetComponent<UISprite>();
		this.healthContainer = this.myTransform.FindChild("HealthBackground").GetComponent<UISprite>();
	}

	protected void Update()
	{
		if (this.lastOpacity != XUi.Instance.BackgroundGlobalOpacity)
		{
			float backgroundGlobalOpacity = XUi.Instance.BackgroundGlobalOpacity;
			this.lastOpacity = backgroundGlobalOpacity;
			// A new Color is built because only the alpha must change while the sprite's tint is
			// kept.
			this.healthIconContainer.color = new Color(this.healthIconContainer.color.r, this.healthIconContainer.color.g, this.healthIconContainer.color.b, backgroundGlobalOpacity);
			this.healthContainer.color = new Color(this.healthContainer.color.r, this.healthContainer.color.g, this.healthContainer.color.b, backgroundGlobalOpacity);
		}
	}
}
