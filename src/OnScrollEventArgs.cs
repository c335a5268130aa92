using System;

/// <summary>
/// Carries the mouse wheel movement over a XUi view; positive is a scroll up.
/// </summary>
public class OnScrollEventArgs : EventArgs
{
	public float Delta;

	public OnScrollEventArgs(float _delta)
	{
		Delta = _delta;
	}
}
