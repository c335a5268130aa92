// Stands in for the NGUI library: UIProgressBar, which keeps its value (0 to 1, in steps if set) and runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public Transform thumb;
	public int numberOfSteps;

	private float mValue = 1f;
	private float mAlpha = 1f;

	public float value
	{
		get
		{
			if (this.numberOfSteps > 1)
			{
				return Mathf.Round(this.mValue * (this.numberOfSteps - 1)) / (this.numberOfSteps - 1);
			}
			return this.mValue;
		}
		set
		{
			float before = this.value;
			this.mValue = Mathf.Clamp01(value);
			if (before != this.value)
			{
				UIProgressBar previous = current;
				current = this;
				EventDelegate.Execute(this.onChange);
				current = previous;
			}
		}
	}

	public float alpha
	{
		get
		{
			return this.mAlpha;
		}
		set
		{
			this.mAlpha = value;
		}
	}
}
