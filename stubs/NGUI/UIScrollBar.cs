// Stands in for the NGUI library: UIScrollBar, a slider whose bar covers barSize of its length.
using UnityEngine;

public class UIScrollBar : UISlider
{
	private float mSize = 1f;

	public float barSize
	{
		get
		{
			return this.mSize;
		}
		set
		{
			this.mSize = Mathf.Clamp01(value);
		}
	}
}
