using System;

/// <summary>
/// Tells whether a XUi view has just been shown (IsVisible) or hidden.
/// </summary>
public class OnVisibilityEventArgs : EventArgs
{
	public bool IsVisible;

	public OnVisibilityEventArgs(bool _isVisible)
	{
		IsVisible = _isVisible;
	}
}
