// Stands in for the NGUI library: UIWidget, a rectangle that keeps its colour, depth and size; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get
		{
			return this.color.a;
		}
		set
		{
			this.color.a = value;
		}
	}

	// The four corners in world space (bottom-left, top-left, top-right, bottom-right).
	public Vector3[] worldCorners
	{
		get
		{
			Vector2 offset = NGUIMath.GetPivotOffset(this.pivot);
			float x0 = -offset.x * this.width;
			float y0 = -offset.y * this.height;
			float x1 = x0 + this.width;
			float y1 = y0 + this.height;
			Transform t = base.transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f))
			};
		}
	}

	public void SetDimensions(int _width, int _height)
	{
		this.width = _width;
		this.height = _height;
	}

	// The widget's per-frame refresh (geometry, fill); nothing is drawn here.
	public virtual void Update()
	{
	}
}
