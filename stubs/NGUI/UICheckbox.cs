// Stands in for the NGUI library: UICheckbox, a check box that may belong to a radio group under radioButtonRoot.
using UnityEngine;

public class UICheckbox : UIWidgetContainer
{
	public delegate void OnStateChange(bool state);

	public OnStateChange onStateChange;
	public Transform radioButtonRoot;

	private bool mChecked;

	public bool isChecked
	{
		get
		{
			return this.mChecked;
		}
		set
		{
			if (this.mChecked == value)
			{
				return;
			}
			// Checking one box of a radio group unchecks the others.
			if (value && this.radioButtonRoot != null)
			{
				foreach (UICheckbox box in this.radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				{
					if (box != this && box.isChecked)
					{
						box.isChecked = false;
					}
				}
			}
			this.mChecked = value;
			if (this.onStateChange != null)
			{
				this.onStateChange(value);
			}
		}
	}

	// A checked box of a radio group stays checked when clicked.
	protected void OnClick()
	{
		if (base.enabled && !(this.mChecked && this.radioButtonRoot != null))
		{
			this.isChecked = !this.isChecked;
		}
	}
}
