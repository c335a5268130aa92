/// <summary>
/// Menu click event that passes the MenuItemEntry that was clicked.
/// </summary>
public delegate void XUiEvent_MenuItemClicked(MenuItemEntry entry);
