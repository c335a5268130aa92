public partial class MonoGameOptionCategory
{
	private void ShowOptions()
	{
		setOptionsActive(true);
	}

	private void HideOptions()
	{
		setOptionsActive(false);
	}

	// Shows or hides the category's rows, laying the grid out again when that changes anything.
	private void setOptionsActive(bool _bActive)
	{
		bool changed = false;
		foreach (MonoGameOptionRow row in lstGameOptions)
		{
			if (row.gameObject.activeSelf != _bActive)
			{
				row.gameObject.SetActive(_bActive);
				changed = true;
			}
		}
		if (changed)
		{
			uiGrid.Reposition();
		}
	}
}
