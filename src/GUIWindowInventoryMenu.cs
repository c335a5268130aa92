/// <summary>
/// Opens the inventory screen together with one companion window. The companion is the crafting
/// window by default, fetched from the window manager on first open and then cached; OnClose closes
/// both. SwitchInventoryScreen closes the companion and opens the window with the given ID at once.
/// GetCurrentInventoryScreen reports the companion's type name, or an empty string when none is
/// held.
/// </summary>
public class GUIWindowInventoryMenu : GUIWindow
{
    public static string ID = typeof(GUIWindowInventoryMenu).Name;
    private GameManager gameManager;
    private GUIWindow guiCrafting;

    public GUIWindowInventoryMenu(GameManager _gameManager) : base(ID, 0, 0, false)
    {
        gameManager = _gameManager;
    }

    public override void OnOpen()
    {
        Audio.Manager.BroadcastPlay("nguiPanelCharacterOpen");
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.InventoryMenu);

        // Fetched only while unset, so a window chosen by SwitchInventoryScreen stays the
        // companion on later opens.
        if (guiCrafting == null)
        {
            guiCrafting = gameManager.windowManager.GetWindow(GUIWindowCrafting.ID);
        }
        GameOptionsManager.SetHUDMenuSettings();
        gameManager.windowManager.Open(guiCrafting, false, false, true);
    }

    public override void OnClose()
    {
        Audio.Manager.BroadcastPlay("nguiPanelCharacterClose");
        gameManager.windowManager.Close(guiCrafting);
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.InventoryMenu);
    }

    public string GetCurrentInventoryScreen()
    {
        if (guiCrafting != null)
        {
            return guiCrafting.GetType().Name;
        }

        return string.Empty;
    }

    public void SwitchInventoryScreen(string windowID)
    {
        if (guiCrafting != null)
        {
            gameManager.windowManager.Close(guiCrafting);
        }
        // If this yields null, nothing opens; GetCurrentInventoryScreen then returns an empty
        // string and the next OnOpen fetches the crafting window again.
        guiCrafting = gameManager.windowManager.GetWindow(windowID);
        if (guiCrafting != null)
        {
            gameManager.windowManager.Open(guiCrafting, false, false, true);
        }
    }
}
