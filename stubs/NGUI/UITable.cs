// Stands in for the NGUI library: UITable, which lays its children out in rows and columns sized by their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	protected void Start()
	{
		this.Reposition();
	}

	protected void LateUpdate()
	{
		if (this.repositionNow)
		{
			this.repositionNow = false;
			this.Reposition();
		}
	}

	// Columns run left to right and rows downward; each cell's top-left corner sits padding inside it.
	public void Reposition()
	{
		// NGUI's table also has an Up direction, keepWithinPanel and an onReposition callback;
		// this stub lays out only downward and calls nothing afterward.
		Transform myTrans = base.transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform t = myTrans.GetChild(i);
			if (!this.hideInactive || NGUITools.GetActive(t.gameObject))
			{
				list.Add(t);
			}
		}
		if (this.sorted)
		{
			list.Sort((Transform _a, Transform _b) => string.Compare(_a.name, _b.name));
		}
		int cols = this.columns > 0 ? this.columns : list.Count;
		Bounds[] bounds = new Bounds[list.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[cols > 0 ? (list.Count + cols - 1) / cols : 0];
		for (int i = 0; i < list.Count; i++)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
			Vector3 scale = list[i].localScale;
			b.SetMinMax(new Vector3(b.min.x * scale.x, b.min.y * scale.y, b.min.z * scale.z), new Vector3(b.max.x * scale.x, b.max.y * scale.y, b.max.z * scale.z));
			bounds[i] = b;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
		}
		float xOffset = 0f;
		float yOffset = 0f;
		for (int i = 0; i < list.Count; i++)
		{
			int x = i % cols;
			if (x == 0 && i > 0)
			{
				xOffset = 0f;
				yOffset += rowHeight[i / cols - 1] + this.padding.y * 2f;
			}
			Vector3 pos = list[i].localPosition;
			pos.x = xOffset - bounds[i].min.x + this.padding.x;
			pos.y = -yOffset - bounds[i].max.y - this.padding.y;
			list[i].localPosition = pos;
			xOffset += colWidth[x] + this.padding.x * 2f;
		}
	}
}
