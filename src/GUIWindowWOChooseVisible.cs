/*
 * A category chooser that draws one toggle for each category that can be made invisible, and
 * passes toggle changes to the selection-box manager.
 */
using UnityEngine;

public class GUIWindowWOChooseVisible : GUIWindowWOChooseCategory {
    public static string ID = typeof(GUIWindowWOChooseVisible).Name;
    public GUIWindowWOChooseVisible() : base(ID) { }

    protected override string getTitleLine() {
        return "Visibility for object types!";
    }

    protected override void showActionLine(SelectionCategory cat) {
        var before = SelectionBoxManager.Instance.IsVisible(cat.name);
        var newOne = GUILayoutToggle(before, "Hide " + cat.name, GUILayout.Width(140f));
        // The visibility is written back only when the toggle actually changes, not on every
        // frame.
        if (newOne != before) {
            SelectionBoxManager.Instance.SetVisible(cat.name, newOne);
        }
    }

    protected override EnumSelectionBoxAvailabilities getProp() {
        return EnumSelectionBoxAvailabilities.CanSetInvisible;
    }
}
