// Stands in for the NGUI library: UIPopupList, a drop-down list that keeps its items and selected value and runs onChange when it changes.
using System.Collections.Generic;

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mSelectedItem;

	public string value
	{
		get
		{
			return this.mSelectedItem;
		}
		set
		{
			if (this.mSelectedItem == value)
			{
				return;
			}
			this.mSelectedItem = value;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(this.onChange);
			current = previous;
		}
	}
}
