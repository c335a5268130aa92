/*
 * Bridges this window manager to the NGUI vehicle window: opening it also opens the bag, and
 * closing it shuts the NGUI window and then the bag.
 */
using UnityEngine;

public class GUIWindowVehicle : GUIWindow {
    
    private NGuiWdwVehicle wdwVehicle;

    public static string ID = EnumNGUIWindow.Vehicle.ToString();

    public GUIWindowVehicle() : base(ID, new Rect()) { }
    public GUIWindowVehicle(bool _bDrawBackground) : base(ID, new Rect(), _bDrawBackground) { }

    public override void OnOpen() {
        GameManager.Instance.windowManager.OpenBag(true);
        Transform window = NGUIWindowManager.Instance.Open(EnumNGUIWindow.Vehicle);
        this.wdwVehicle = window.GetComponent<NGuiWdwVehicle>();
    }

    public override void OnClose() {
        // Depends on OnOpen having already stored wdwVehicle.
        this.wdwVehicle.OnClose();
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Vehicle);
        GameManager.Instance.windowManager.CloseBag();
    }
}
