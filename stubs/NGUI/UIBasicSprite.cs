// Stands in for the NGUI library: UIBasicSprite, the base of sprites and textures.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	private float mFillAmount = 1f;

	public float fillAmount
	{
		get
		{
			return this.mFillAmount;
		}
		set
		{
			this.mFillAmount = Mathf.Clamp01(value);
		}
	}
}
