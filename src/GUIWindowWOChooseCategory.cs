/*
 * The base window that lists each selection-box category whose callback reports the availability
 * returned by getProp. It draws one subclass-defined row per category under a title. OnOpen counts
 * the same categories and sizes the window to 240 wide and 50 plus 30 per row high, so three rows
 * give 140.
 */
using UnityEngine;

public abstract class GUIWindowWOChooseCategory : GUIWindow {

    public GUIWindowWOChooseCategory(string _id) : base(_id, 0, 0, true) { }

    public override void OnGUI (bool _inputActive) {
        base.OnGUI(_inputActive);

        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(10);
        GUILayout.Label(new GUIContent(getTitleLine()));
        GUILayout.EndHorizontal();
        GUILayout.Space(10);
        foreach (var item in SelectionBoxManager.Instance.GetCategories().Values) {
            // Categories without a callback are skipped both here and in the count in OnOpen,
            // which keeps the rows and the height in step.
            if(item.callback == null) {
                continue;
            }
            if (!item.callback.OnSelectionBoxIsAvailable(item.name, getProp())) {
                continue;
            }
            GUILayout.BeginHorizontal();
            GUILayout.Space(20);
            showActionLine(item);
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
    }

    protected abstract string getTitleLine();

    protected abstract void showActionLine(SelectionCategory _cat);

    public override void OnOpen() {
        int availableCount = 0;
        foreach (var item in SelectionBoxManager.Instance.GetCategories().Values) {
            if (item.callback != null) {
                if (item.callback.OnSelectionBoxIsAvailable(item.name, getProp())) {
                    availableCount++;
                }
            }
        }
        SetSize(240, (50 + (availableCount * 30)));

    }
    
    protected abstract EnumSelectionBoxAvailabilities getProp();
}
