/*
 * Holds one parameter and a multicast handler; HandleEvent calls every subscribed handler with the
 * current Parameter, and does nothing when none are subscribed.
 */
using System;

public class ToolTipEvent
{
	public object Parameter
	{
		get
		{
			return parameter;
		}
		set
		{
			parameter = value;
		}
	}
	
	public event ToolTipEventHandler EventHandler
	{
		add
		{
			toolTipEventHandler += value;
		}
		remove
		{
			toolTipEventHandler -= value;
		}
	}

	public void HandleEvent()
	{
		if (toolTipEventHandler != null)
		{
			toolTipEventHandler(Parameter);
		}
	}
	
	private ToolTipEventHandler toolTipEventHandler;
	private object parameter;
}
