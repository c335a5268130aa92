// Stands in for the NGUI library: UIRoot, the top of a UI hierarchy; it scales the UI when the screen is outside its height range.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public float pixelSizeAdjustment
	{
		get
		{
			int height = Screen.height;
			if (height < this.minimumHeight)
			{
				return (float)this.minimumHeight / height;
			}
			if (height > this.maximumHeight)
			{
				return (float)this.maximumHeight / height;
			}
			return 1f;
		}
	}
}
