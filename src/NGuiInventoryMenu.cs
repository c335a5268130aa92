/*
 * Tab bar for the inventory menu window. Awake finds the window through the window manager and
 * makes this component the click delegate of the crafting and character buttons. Clicks switch the
 * window's screen, and each frame Update colors the button of whichever screen is current.
 */
using UnityEngine;


public partial class NGuiInventoryMenu : MonoBehaviour, INGuiButtonOnClick
{
    public Transform btnCrafting;
    public Transform btnCharacter;
    public Transform btnInventory;
    private GameManager gameManager;
    private Color activeColor;
    private GUIWindowInventoryMenu inventoryMenuWindow;


    protected void Awake()
    {
        activeColor = new Color(0.9607843f, 0.9019608f, 0.42745098f, 1f);
        gameManager = (GameManager) FindObjectOfType(typeof (GameManager));
        // The window must already be registered with the window manager at Awake, since Update
        // dereferences it every frame.
        inventoryMenuWindow = (GUIWindowInventoryMenu) gameManager.windowManager.GetWindow(GUIWindowInventoryMenu.ID);
        if (btnCrafting != null)
        {
            btnCrafting.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        if (btnCharacter != null)
        {
            btnCharacter.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
    }

    protected void Update()
    {
        // Only the current screen's button is colored; any screen other than crafting or character
        // colors neither.
        if (inventoryMenuWindow.GetCurrentInventoryScreen().Equals(GUIWindowCrafting.ID))
        {
            if (btnCrafting != null)
            {
                colorizeButtonBackground(btnCrafting);
            }
        }
        else if (inventoryMenuWindow.GetCurrentInventoryScreen().Equals(GUIWindowCharacter.ID))
        {
            if (btnCharacter != null)
            {
                colorizeButtonBackground(btnCharacter);
            }
        }
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        // Buttons are matched by reference against the assigned transforms.
        if (_t == btnCrafting)
        {
            inventoryMenuWindow.SwitchInventoryScreen(GUIWindowCrafting.ID);
        }
        else if (_t == btnCharacter)
        {
            inventoryMenuWindow.SwitchInventoryScreen(GUIWindowCharacter.ID);
        }
    }
}
