// Stands in for the NGUI library: NGUIMath, the bounds of widgets.
using UnityEngine;

public static class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot _pivot)
	{
		Vector2 v = Vector2.zero;
		if (_pivot == UIWidget.Pivot.Top || _pivot == UIWidget.Pivot.Center || _pivot == UIWidget.Pivot.Bottom)
		{
			v.x = 0.5f;
		}
		else if (_pivot == UIWidget.Pivot.TopRight || _pivot == UIWidget.Pivot.Right || _pivot == UIWidget.Pivot.BottomRight)
		{
			v.x = 1f;
		}
		if (_pivot == UIWidget.Pivot.Left || _pivot == UIWidget.Pivot.Center || _pivot == UIWidget.Pivot.Right)
		{
			v.y = 0.5f;
		}
		else if (_pivot == UIWidget.Pivot.TopLeft || _pivot == UIWidget.Pivot.Top || _pivot == UIWidget.Pivot.TopRight)
		{
			v.y = 1f;
		}
		return v;
	}

	// The bounds of every active widget under _content, in _relativeTo's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform _relativeTo, Transform _content)
	{
		UIWidget[] widgets = _content.GetComponentsInChildren<UIWidget>();
		bool found = false;
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget widget in widgets)
		{
			if (!widget.enabled)
			{
				continue;
			}
			foreach (Vector3 corner in widget.worldCorners)
			{
				Vector3 v = _relativeTo.InverseTransformPoint(corner);
				if (!found)
				{
					bounds = new Bounds(v, Vector3.zero);
					found = true;
				}
				else
				{
					bounds.Encapsulate(v);
				}
			}
		}
		return bounds;
	}
}
