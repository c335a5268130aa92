/*
 * The base for windows that show a text asset as a label in a 560x370 scroll view with an OK
 * button; subclasses supply textAsset and the OK action. The constructor calls the abstract
 * loadTextFile, so the override runs before the subclass's own constructor body and cannot rely on
 * fields that body sets.
 */
using UnityEngine;

public abstract class GUIWindowTextInfo : GUIWindow {
    protected TextAsset textAsset;
    protected Vector2 scrollPosition;

    public GUIWindowTextInfo() : base(typeof(GUIWindowTextInfo).Name, 600, 450, true) {
        loadTextFile();
    }

    protected virtual void onGUIOtherButton() {}

    public override void OnGUI(bool _inputActive) {
        base.OnGUI(_inputActive);

        // These settings change the shared skin, so text areas drawn later by other code also lose
        // word wrap and use font size 10.
        GUI.skin.textArea.wordWrap = false;
        GUI.skin.textArea.fontSize = 10;

        GUILayout.Space(20);
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        scrollPosition = GUILayout.BeginScrollView(this.scrollPosition, new GUILayoutOption[] { GUILayout.Width(560), GUILayout.Height(370) });
        GUILayout.Label(textAsset.text, new GUILayoutOption[] { GUILayout.ExpandHeight(true) });
        GUILayout.EndScrollView();
        GUILayout.EndHorizontal();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        // The window is closed before onOkClicked runs, and onGUIOtherButton can add more buttons
        // on the same row after OK.
        if (GUILayoutButton("GuiLbl_Ok")) {
            windowManager.Close(this);
            onOkClicked();
        }
        GUILayout.Space(10);
        onGUIOtherButton();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    protected abstract void loadTextFile();

    protected abstract void onOkClicked();
}
