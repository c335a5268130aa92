using System;

/// <summary>
/// Tells whether the pointer entered (IsOver) or left a XUi view.
/// </summary>
public class OnHoverEventArgs : EventArgs
{
	public bool IsOver;

	public OnHoverEventArgs(bool _isOver)
	{
		IsOver = _isOver;
	}
}
