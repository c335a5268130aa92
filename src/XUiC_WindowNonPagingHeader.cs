/// <summary>
/// The title bar of a window group that has no page selector; the title is the "header" binding.
/// </summary>
public class XUiC_WindowNonPagingHeader : XUiController
{
	private string header = string.Empty;

	/// <summary>
	/// A localization key or plain text.
	/// </summary>
	public void SetHeader(string _header)
	{
		header = Localization.Exists(_header) ? Localization.Get(_header) : _header;
		RefreshBindings(false);
	}

	public override bool GetBindingValue(ref string _value, BindingItem _binding)
	{
		if (_binding.FieldName == "header")
		{
			_value = header;
			return true;
		}
		return false;
	}
}
