/*
 * A choice among named slots (hair styles, beards): each click selects the next slot and tells the
 * click delegate, which reads Value.
 */
public class NGuiExtrasSelector : NGuiButtonOnClickHandler
{
	public string[] SelectionSlots = new string[0];

	public int SelectedIndex;

	public string Value;

	public override void OnClick()
	{
		if (SelectionSlots.Length > 0)
		{
			SetValueNoUpdate(SelectionSlots[(SelectedIndex + 1) % SelectionSlots.Length]);
		}
		base.OnClick();
	}

	/// <summary>
	/// Selects the slot without telling the delegate.
	/// </summary>
	public void SetValueNoUpdate(string _value)
	{
		Value = _value;
		SelectedIndex = System.Array.IndexOf(SelectionSlots, _value);
	}
}
