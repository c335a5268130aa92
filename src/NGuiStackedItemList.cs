/*
 * Shows a short vertical list of item gain and loss notices under this object, each row a
 * label-and-icon child made from PrefabItems. AddItemStack and RemoveItemStack append entries to
 * the stack list at the next slot above yOffset. Update retires the oldest entry after five
 * seconds, and adding a sixth entry retires one at once. Retiring starts fade and shrink
 * components on the old row, drops it from the list, then repositionAll tweens the remaining rows
 * down into their new slots. itemHeight comes from the most recently created icon, so all slots
 * use that row height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiStackedItemList : MonoBehaviour {
    public Transform PrefabItems;
    private float itemHeight;
    private int yOffset;

    protected void Update() {
        if (stack.Count > 0) {
            // Entries are appended in time order, so only stack[0] needs checking, and at most one
            // entry retires per frame.
            if (Time.time - stack[0].createTime > 5f) {
                removeOldest();
            }
        }
    }

    public void AddItemStack(ItemStack _is, bool _bAddOnlyIfNotExisting = false) {
        // Items of type 0 are ignored and produce no row.
        if (_is.itemValue.type == 0)
            return;
        // With the flag set, a stack matching the newest row in both type and count is skipped, so
        // a repeated report does not add a duplicate row.
        if (_bAddOnlyIfNotExisting) {
            if (stack.Count > 0) {
                if (stack[stack.Count - 1].itemStack.itemValue.type == _is.itemValue.type) {
                    if (stack[stack.Count - 1].itemStack.count == _is.count)
                        return;
                }
            }
        }
        if (stack.Count > 0) {
            if (stack[stack.Count - 1].itemStack != null) {
                // Same type as the newest row, within 1.5 seconds, and a nonzero count: the count
                // is summed into that row instead of adding one. For example, +3 then +2 shows
                // "+5". createTime is not refreshed, so merging does not extend the row's
                // five-second life.
                if (stack[stack.Count - 1].itemStack.itemValue.type == _is.itemValue.type && (Time.time - stack[stack.Count - 1].createTime) < 1.5f && _is.count != 0) {
                    stack[stack.Count - 1].itemStack.count += _is.count;
                    // Positive totals get a "+" prefix, while zero and negative totals print as
                    // they are, such as "-2".
                    stack[stack.Count - 1].uiGameObject.transform.GetComponent<UILabel>().text = (stack[stack.Count - 1].itemStack.count <= 0) ? string.Empty + stack[stack.Count - 1].itemStack.count : "+" + stack[stack.Count - 1].itemStack.count;
                    return;
                }
            }
        }
        GameObject go = NGUITools.AddChild(gameObject, PrefabItems.gameObject);
        // A zero count shows the GainLoseIcon child and an empty label instead of a number.
        if (_is.count == 0) {
            go.transform.Find("GainLoseIcon").gameObject.SetActive(true);
            go.transform.GetComponent<UILabel>().text = string.Empty;
        } else
            go.transform.GetComponent<UILabel>().text = (_is.count <= 0) ? string.Empty + _is.count : "+" + _is.count;
        UISprite sprite = go.transform.FindChild("Icon").GetComponent<UISprite>();
        if (ItemClass.list[_is.itemValue.type].CustomIcon == null) {
            sprite.spriteName = ItemClass.list[_is.itemValue.type].GetItemName();
        } else {
            sprite.spriteName = ItemClass.list[_is.itemValue.type].CustomIcon.Value;
        }
        sprite.color = ItemClass.list[_is.itemValue.type].CustomIconTint;
        // Row height is the icon height plus a 2-unit gap.
        itemHeight = sprite.height + 2;
        // A new row sits at its index times itemHeight plus yOffset. With a 30-high icon, the
        // third row sits at 2*32 + yOffset = 64 + yOffset.
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, (stack.Count) * itemHeight + yOffset, go.transform.localPosition.z);
        StackEntry entry = new StackEntry();
        entry.uiGameObject = go;
        entry.createTime = Time.time;
        entry.itemStack = _is;
        stack.Add(entry);
        if (stack.Count > 5) {
            removeOldest();
        }
    }

    /// <summary>
    /// Unlike AddItemStack, this has no type-0 check, no merging and no zero-count icon, so a count
    /// of 0 shows "+0".
    /// </summary>
    public void RemoveItemStack(ItemStack _is) {
        GameObject go = NGUITools.AddChild(gameObject, PrefabItems.gameObject);
        go.transform.GetComponent<UILabel>().text = (_is.count >= 0) ? "+" + _is.count : string.Empty + _is.count;
        UISprite sprite = go.transform.FindChild("Icon").GetComponent<UISprite>();
        if (ItemClass.list[_is.itemValue.type].CustomIcon == null) {
            sprite.spriteName = ItemClass.list[_is.itemValue.type].GetItemName();
        } else {
            sprite.spriteName = ItemClass.list[_is.itemValue.type].CustomIcon.Value;
        }
        sprite.color = ItemClass.list[_is.itemValue.type].CustomIconTint;
        itemHeight = sprite.height + 2;
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, (stack.Count) * itemHeight + yOffset, go.transform.localPosition.z);
        StackEntry entry = new StackEntry();
        entry.uiGameObject = go;
        entry.itemStack = _is;
        entry.createTime = Time.time;
        stack.Add(entry);
        if (stack.Count > 5) {
            removeOldest();
        }
    }

    private class StackEntry {
        public GameObject uiGameObject;
        public float createTime;
        public ItemStack itemStack;
    }

    private List<StackEntry> stack = new List<StackEntry>();

    private void removeOldest() {
        // The row is not destroyed here. Enabling its TemporaryObject and TweenColor, plus a
        // half-second shrink to 0.1 scale, hands its removal to those components.
        stack[0].uiGameObject.transform.GetComponent<TemporaryObject>().enabled = true;
        stack[0].uiGameObject.transform.GetComponent<TweenColor>().enabled = true;
        TweenScale ts = stack[0].uiGameObject.gameObject.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = Vector3.one * 0.1f;
        ts.enabled = true;
        ts.duration = 0.5f;
        stack.RemoveAt(0);
        repositionAll();
    }

    /// <summary>
    /// Any existing TweenPosition is destroyed first so two tweens don't fight. Each row then
    /// tweens from its current position to slot i.
    /// </summary>
    private void repositionAll() {
        for (int i = 0; i < stack.Count; i++) {
            TweenPosition positioner = stack[i].uiGameObject.GetComponent<TweenPosition>();
            if (positioner) {
                UnityEngine.Object.Destroy(positioner);
            }
            positioner = stack[i].uiGameObject.AddComponent<TweenPosition>();
            positioner.from = stack[i].uiGameObject.transform.localPosition;
            positioner.to = new Vector3(stack[i].uiGameObject.transform.localPosition.x,
                                        i * itemHeight + yOffset,
                                        stack[i].uiGameObject.transform.localPosition.z);
            positioner.enabled = true;
        }
    }

    public void SetYOffset(int _yOffset) {
        // Only a changed offset triggers repositioning, so repeated calls with the same value do
        // not restart the tweens.
        if (_yOffset != yOffset) {
            yOffset = _yOffset;
            repositionAll();
        }
    }
}
