using System;
using UnityEngine;

/// <summary>
/// Carries the mouse movement in screen pixels since the last drag event over a XUi view.
/// </summary>
public class OnDragEventArgs : EventArgs
{
	public Vector2 MousePositionDelta;

	public OnDragEventArgs(Vector2 _mousePositionDelta)
	{
		MousePositionDelta = _mousePositionDelta;
	}
}
