/// <summary>
/// Category change that passes the category name, its display name and a sprite name.
/// </summary>
public delegate void XUiEvent_CategoryChangedEventHandler(string _categoryName, string _categoryDisplayName, string _spriteName);
