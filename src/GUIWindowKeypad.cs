/*
 * Maps opening and closing this window onto showing and hiding the NGUI keypad window; the
 * constructor ignores its game manager.
 */
using UnityEngine;

public class GUIWindowKeypad : GUIWindow
{
    public static string ID = typeof(GUIWindowKeypad).Name;

    public GUIWindowKeypad(GameManager _gm) : base(ID, 0, 0, false)
    {
    }
    public override void OnOpen()
    {
        Transform obj = NGUIWindowManager.Instance.Open(EnumNGUIWindow.Keypad);
    }
    public override void OnClose()
    {
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Keypad);
    }
}
