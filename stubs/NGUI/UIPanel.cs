// Stands in for the NGUI library: UIPanel, which keeps its alpha, depth, sorting order and clipping; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;
	public int sortingOrder;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion;

	private float mAlpha = 1f;

	public override float alpha
	{
		get
		{
			return this.mAlpha;
		}
		set
		{
			this.mAlpha = Mathf.Clamp01(value);
		}
	}

	// Draw calls are rebuilt on the next frame in the library; here nothing is drawn.
	public void SetDirty()
	{
	}
}
