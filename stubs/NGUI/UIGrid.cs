// Stands in for the NGUI library: UIGrid, which lays its children out in cells of a fixed size.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

	protected void Start()
	{
		this.Reposition();
	}

	protected void Update()
	{
		if (this.repositionNow)
		{
			this.repositionNow = false;
			this.Reposition();
		}
	}

	// The children in layout order: child order, or by name when sorted; inactive ones left out if hideInactive.
	public List<Transform> GetChildList()
	{
		Transform myTrans = base.transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform t = myTrans.GetChild(i);
			if (!this.hideInactive || (t != null && NGUITools.GetActive(t.gameObject)))
			{
				list.Add(t);
			}
		}
		if (this.sorted)
		{
			list.Sort((Transform _a, Transform _b) => string.Compare(_a.name, _b.name));
		}
		return list;
	}

	public void AddChild(Transform _trans)
	{
		if (_trans != null)
		{
			_trans.parent = base.transform;
			this.Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> list = this.GetChildList();
		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = (this.arrangement == Arrangement.Horizontal) ? new Vector3(this.cellWidth * x, -this.cellHeight * y, depth) : new Vector3(this.cellWidth * y, -this.cellHeight * x, depth);
			if (++x >= this.maxPerLine && this.maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}
