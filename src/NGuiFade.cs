/*
 * Fades a widget's alpha each frame and deactivates the object once it is fully transparent.
 * Enabling it restores the colour captured in Awake.
 */
using UnityEngine;

public class NGuiFade : MonoBehaviour
{
	public UIWidget Widget;

	public float FadeTime = 1f;

	private Color m_DefaultWidgetColor;

	protected void Awake()
	{
		this.m_DefaultWidgetColor = this.Widget.color;
	}

	protected void OnEnable()
	{
		this.Widget.color = this.m_DefaultWidgetColor;
	}

	protected void Update()
	{
		// Lerp clamps FadeTime to the range 0 to 1, so alpha drops by 0.01 × FadeTime per frame.
		// At the default of 1, a full fade takes 100 frames.
		this.Widget.color = new Color(this.Widget.color.r, this.Widget.color.g, this.Widget.color.b, Mathf.Lerp(this.Widget.color.a, this.Widget.color.a - 0.01f, this.FadeTime));
		if (this.Widget.color.a <= 0f)
		{
			base.gameObject.SetActive(false);
		}
	}
}
