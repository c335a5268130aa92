/*
 * Lays out this object's children on a grid of fixed-size cells, filling a row (Horizontal) or a
 * column (Vertical) and wrapping after maxPerLine cells, then refreshes the scrollbars of a
 * UIDraggablePanel on the same object. Calls to Reposition before Start only set repositionNow, so
 * Update does the layout on a later frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIServerGrid : MonoBehaviour
{
	protected void Start ()
	{
		mReposition = true;
		Reposition();
	}
	
	protected void Update ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
	
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
	public bool repositionNow = false;
    public bool hideInactive = true;

	bool mReposition = false;

	public void Reposition ()
	{
		if (!mReposition)
		{
			repositionNow = true;
			return;
		}

		List<Transform> children = new List<Transform>();
		Transform myTrans = transform;

		int line = 0;
		int x = 0;

		int i;
		for (i = 0; i < myTrans.childCount; i++)
		{
			Transform child = myTrans.GetChild(i);
			if (!child)
				continue;
			if (hideInactive)
				if (!NGUITools.GetActive(child.gameObject))
					continue;
			children.Add(child);
		}

		// Arrange all children
		for (i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * line, depth): 
                new Vector3(cellWidth * line, -cellHeight * x, depth);

			// With maxPerLine 3 and Horizontal, the fourth child lands at (0, -cellHeight); a
			// maxPerLine of 0 or less never wraps, giving one long line.
			if (++x >= this.maxPerLine && this.maxPerLine > 0)
			{
				x = 0;
				++line;
			}
		}

		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.UpdateScrollbars(true);
	}
}
