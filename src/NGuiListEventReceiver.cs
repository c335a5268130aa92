using UnityEngine;

/// <summary>
/// Attached to each row of an NGuiList: forwards clicks to the owning list and turns scroll-wheel
/// input into scrollbar movement.
/// </summary>
public class NGuiListEventReceiver : MonoBehaviour
{
	protected void Awake()
	{
	}

	protected void OnClick()
	{
		if (this.parentList == null)
		{
			return;
		}
		this.parentList.InternalOnClicked(this.itemIdx, this.text);
	}

	protected void OnScroll(float delta)
	{
		if (this.parentList == null)
		{
			return;
		}
		if (this.parentList.ScrollBar)
		{
			// Step size is 12 divided by the number of rows, so with 24 rows a delta of 1 moves
			// the bar by 0.5.
			this.parentList.ScrollBar.GetComponent<UIScrollBar>().value -= delta * (12f / (float)this.parentList.GetContent().Length);
		}
	}

	public NGuiList parentList;

	public int itemIdx;

	public string text;
}
