/*
 * Ignores clicks and forwards dropdown change events to the click delegate instead.
 */
using UnityEngine;

public class NGUIDropDownOnChangeHandler : NGuiButtonOnClickHandler
{
	public override void OnClick()
	{ }

	public void OnChange()
	{
		if (OnClickDelegate != null)
        {
			OnClickDelegate.NGuiButtonOnClick(transform);
        }
    }
}
