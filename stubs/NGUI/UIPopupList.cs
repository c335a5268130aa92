// Stands in for the NGUI library: UIPopupList, a drop-down list that keeps its items and selected value; setting it runs onChange and sends functionName with the value to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	// The receiver of the selection by message, as the scene sets it.
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	private string mSelectedItem;

	public string value
	{
		get
		{
			return this.mSelectedItem;
		}
		set
		{
			this.mSelectedItem = value;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(this.onChange);
			if (this.eventReceiver != null && !string.IsNullOrEmpty(this.functionName))
			{
				this.eventReceiver.SendMessage(this.functionName, value, SendMessageOptions.DontRequireReceiver);
			}
			current = previous;
		}
	}
}
