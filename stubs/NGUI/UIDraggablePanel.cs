// Stands in for the NGUI library: UIDraggablePanel, a scrolled panel whose position is its scroll bars' values; nothing is drawn.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;

	// Moves the view by the wheel delta; a positive delta scrolls toward the top, in steps of the visible share.
	public void Scroll(float _delta)
	{
		if (this.verticalScrollBar != null)
		{
			this.verticalScrollBar.value = this.verticalScrollBar.value - _delta * this.verticalScrollBar.barSize;
		}
	}

	public void ResetPosition()
	{
		if (this.verticalScrollBar != null)
		{
			this.verticalScrollBar.value = 0f;
		}
	}

	// The bars follow the content's bounds in the library; nothing is laid out here, so they keep their values.
	public void UpdateScrollbars(bool _recalculateBounds)
	{
	}
}
