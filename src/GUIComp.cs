using UnityEngine;

/// <summary>
/// A control that a GUIWindow draws in its OnGUI at its own rect.
/// </summary>
public abstract class GUIComp
{
	protected Rect rect;

	public abstract void OnGUI();

	public void SetPosition(float _x, float _y)
	{
		rect = new Rect(_x, _y, rect.width, rect.height);
	}
}
