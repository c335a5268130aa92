/*
 * Draws only padding inside its layout groups, so it appears as an empty 480x70 window.
 */
using UnityEngine;

public class GUIWindowWorldProperties : GUIWindow {
    public static string ID = typeof(GUIWindowWorldProperties).Name;

    public GUIWindowWorldProperties(GameManager _gameManager) : base(ID, 480, 70, true) { }

    public override void OnGUI (bool _inputActive) {
        base.OnGUI(_inputActive);

        GUILayout.BeginVertical();
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(10f);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();

    }

    public override void OnOpen() {
        base.OnOpen();
    }
}
