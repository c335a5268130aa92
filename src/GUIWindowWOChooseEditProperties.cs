/*
 * A category chooser for editing properties: each listed category gets a button that asks its
 * callback to show its properties through the window manager. If something is already selected
 * when the window opens, the chooser closes itself and shows that item's properties directly.
 */
using UnityEngine;
using System;

public class GUIWindowWOChooseEditProperties : GUIWindowWOChooseCategory {

    public static string ID = typeof(GUIWindowWOChooseEditProperties).Name;

    public GUIWindowWOChooseEditProperties() : base(ID) { }

    protected override string getTitleLine() {
        return "Please choose item to edit:";
    }

    protected override void showActionLine(SelectionCategory _cat) {
        if (GUILayoutButton(_cat.name, GUILayout.Width(200f))) {
            _cat.callback.OnSelectionBoxShowProperties(true, windowManager);
        }
    }

    protected override EnumSelectionBoxAvailabilities getProp() {
        return EnumSelectionBoxAvailabilities.CanShowProperties;
    }

    public override void OnOpen() {
        // if something is selected use this as quick action, otherwise
        // show the selection options.
        string cat, name;
        if (SelectionBoxManager.Instance.GetSelected(out cat, out name)) {
            foreach (var item in SelectionBoxManager.Instance.GetCategories().Values) {
                // Only the first category whose name matches the selection is checked, and the
                // loop stops there whether or not its properties could be shown.
                if (item.name.Equals(cat)) {
                    if (item.callback != null) {
                        if (item.callback.OnSelectionBoxIsAvailable(item.name,
                            EnumSelectionBoxAvailabilities.CanShowProperties)) {
                            // close this window and show the properties of the selected item directly.
                            windowManager.Close(this);
                            item.callback.OnSelectionBoxShowProperties(true, windowManager);
                        }
                    }
                    break;
                }
            }
        }
        // This still runs after the window has closed itself above, so the size is computed from
        // the available categories anyway.
        base.OnOpen();
    }
}
