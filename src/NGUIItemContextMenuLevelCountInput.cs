/*
 * Menu level whose subclasses supply whether input is disabled and the start, minimum and maximum
 * counts; its PostInitialize caches the first item-table child with "Count_Input" in its name so
 * GetInputCount can read it.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class NGUIItemContextMenuLevelCountInput : ContextMenuLevel
{
    private NGUIContextMenuItemCountInput item_ContextMenuItem_CountInput;
    public List<EventDelegate> onCountInputChange = new List<EventDelegate>();

    public abstract bool IsInputDisabled();
    public abstract int GetStartInputCount();
    public abstract int GetMinInputCount();
    public abstract int GetMaxInputCount();

    protected NGUIItemContextMenuLevelCountInput()
    {
    }

    /// <summary>
    /// Reads through the cached item, so Initialize must have reached PostInitialize and found a
    /// matching child; otherwise the field is still null.
    /// </summary>
    public int GetInputCount()
    {
        return this.item_ContextMenuItem_CountInput.GetInputCount();
    }

    protected override void PostInitialize()
    {
        Transform child = null;
        for (int i = 0; i < this.itemTabel.transform.childCount; i++)
        {
            child = this.itemTabel.transform.GetChild(i);
            if (child.name.Contains("Count_Input"))
            {
                this.item_ContextMenuItem_CountInput = child.GetComponent<NGUIContextMenuItemCountInput>();
                break;
            }
        }
    }
}
