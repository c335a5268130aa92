using System;

/// <summary>
/// Carries the mouse button of a press on a XUi view (-1 left, -2 right, as UICamera counts them).
/// </summary>
public class OnPressEventArgs : EventArgs
{
	public int Button;

	public OnPressEventArgs(int _button)
	{
		Button = _button;
	}
}
