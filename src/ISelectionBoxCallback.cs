/// <summary>
/// The owner of a category of selection boxes: told when one of its boxes is selected, asked
/// what its boxes allow, and asked to show the selected box's properties.
/// </summary>
public interface ISelectionBoxCallback
{
	bool OnSelectionBoxActivated(string _category, string _name, bool _bActivated);

	bool OnSelectionBoxIsAvailable(string _category, EnumSelectionBoxAvailabilities _criteria);

	void OnSelectionBoxShowProperties(bool _bVisible, GUIWindowManager _windowManager);
}
