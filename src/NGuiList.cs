/*
 * Selectable list built from NGuiListItem entries on NGUI checkboxes. SetContent rebuilds one
 * child per entry under the Items grid and restores the selection by matching text against
 * SelectedListEntry. Selection by index or by text goes through doSelect, which checks the child's
 * checkbox and records the index and text. Clicks arrive through NGuiListEventReceiver into
 * InternalOnClicked, which notifies a receiver object by SendMessage and then calls the virtual
 * OnSelected. Child order under Items must match content order, since the two share indices.
 */
using System;
using UnityEngine;

public class NGuiList : MonoBehaviour
{
    public GameObject OnSelectedEventReceiver;
    public string OnSelectedEventReceiverMethodName;
    public Transform prefabListItem;
    public Transform ScrollBar;
    public bool bShadowed;
    private GameObject goSelectableItemsParent;
    private GameObject goItemsParent;
    private UIGrid gridItems;
    private UIScrollBar uiScrollBar;
    /// <summary>
    /// -1 means nothing is selected.
    /// </summary>
    public int SelectedListIndex = -1;
    /// <summary>
    /// Kept across SetContent calls, so a matching entry in new content becomes selected again.
    /// </summary>
    public string SelectedListEntry;
    protected NGuiListItem[] content;
    protected bool IsLocalized;


    protected virtual void Awake()
    {
        goSelectableItemsParent = transform.Find("SelectableItems").gameObject;
        if ((bool) ScrollBar)
        {
            uiScrollBar = ScrollBar.GetComponent<UIScrollBar>();
        }
        goItemsParent = goSelectableItemsParent.transform.Find("Items").gameObject;
        gridItems = goItemsParent.GetComponent<UIGrid>();
        // 0 puts no limit on items per line, so the grid does not wrap.
        gridItems.maxPerLine = 0;
    }

    public NGuiListItem[] GetContent()
    {
        return content;
    }

    public void SetContent(NGuiListItem[] _content, bool _resetScrollbar)
    {
        SelectedListIndex = -1;
        content = _content;
        // Children are detached before Destroy because Destroy is deferred to the end of the
        // frame. Detaching keeps them out of the childCount and GetChild indices used right after.
        // Going in reverse avoids skipping children as detaching shifts the indices.
        for (int i = goItemsParent.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = goItemsParent.transform.GetChild(i);
            child.parent = null;
            Destroy(child.gameObject);
        }
        for (int j = 0; j < _content.Length; j++)
        {
            NGuiListItem listItem = content[j];
            GameObject itemObject = NGUITools.AddChild(goItemsParent, prefabListItem.gameObject);
            listItem.OnGameObjectCreated(itemObject);
            // The collider spans one cell and is shifted half a cell to the right.
            itemObject.GetComponent<BoxCollider>().center = new Vector3(gridItems.cellWidth/2f, 0f, 0f);
            itemObject.GetComponent<BoxCollider>().size = new Vector3(gridItems.cellWidth, gridItems.cellHeight, 0f);
            UICheckbox checkbox = itemObject.GetComponent<UICheckbox>();
            // Sharing one radio root makes checking an item uncheck its siblings.
            checkbox.radioButtonRoot = goSelectableItemsParent.transform;
            checkbox.gameObject.AddComponent<NGuiListEventReceiver>();
            for (int k = 0; k < itemObject.transform.childCount; k++)
            {
                Transform child = itemObject.transform.GetChild(k);
                // Background and Highlight sprites sit at depth 0, below the label at depth 1.
                if (child.name.Equals("Background") || child.name.Equals("Highlight"))
                {
                    child.GetComponent<UISprite>().depth = 0;
                }
                UILabel label = child.GetComponent<UILabel>();
                if (label != null)
                {
                    label.text = listItem.text;
                    label.color = listItem.color;
                    label.depth = 1;
                    label.effectStyle = (!bShadowed ? UILabel.Effect.None : UILabel.Effect.Shadow);
                    label.alignment = listItem.alignment;
                    label.overflowMethod = UILabel.Overflow.ClampContent;
                    label.width = (int) gridItems.cellWidth;
                    listItem.uiLabel = label;
                    // Localized lists also get a UILocalize on each label.
                    if (IsLocalized)
                    {
                        UILocalize uilocalize = child.gameObject.AddComponent<UILocalize>();
                    }
                }
            }
            // With duplicate texts, SelectedListIndex ends on the last match.
            if (_content[j].text.Equals(SelectedListEntry))
            {
                checkbox.isChecked = true;
                SelectedListIndex = j;
            }
            else
            {
                checkbox.isChecked = false;
            }
            NGuiListEventReceiver eventReceiver = checkbox.gameObject.GetComponent<NGuiListEventReceiver>();
            eventReceiver.parentList = this;
            eventReceiver.itemIdx = j;
            eventReceiver.text = listItem.text;
        }
        gridItems.Reposition();
        // When no entry matched, the remembered text is dropped.
        if (SelectedListIndex == -1)
        {
            SelectedListEntry = null;
        }
        if ((bool) uiScrollBar)
        {
            if (_resetScrollbar)
            {
                uiScrollBar.value = 0f;
            }
        }
    }

    public void SetContent(NGuiListItem[] _content)
    {
        SetContent(_content, true);
    }

    public virtual bool Select(string _entryName)
    {
        UnSelectAll();
        // Returns false and leaves nothing selected when no entry text matches; otherwise the
        // first match is selected.
        for (int i = 0; i < content.Length; i++)
        {
            if (content[i].text.Equals(_entryName))
            {
                Select(i);
                return true;
            }
        }
        return false;
    }

    public void UnSelectAll()
    {
        SelectedListIndex = -1;
        SelectedListEntry = null;
        for (int i = 0; i < goItemsParent.transform.childCount; i++)
        {
            Transform child = goItemsParent.transform.GetChild(i);
            UICheckbox checkbox = child.GetComponent<UICheckbox>();
            checkbox.isChecked = false;
        }
    }

    public void Select(int _idx)
    {
        doSelect(_idx, true);
    }

    public void doSelect(int _idx, bool _bAdjustScrollbar)
    {
        // Out-of-range indices are ignored and leave the previous selection state as it was.
        if (_idx < 0)
        {
            return;
        }
        if (_idx >= goItemsParent.transform.childCount)
        {
            return;
        }
        Transform child = goItemsParent.transform.GetChild(_idx);
        UICheckbox checkbox = child.GetComponent<UICheckbox>();
        if (checkbox)
        {
            checkbox.isChecked = true;
        }
        if (_bAdjustScrollbar)
        {
            if ((bool) uiScrollBar)
            {
                // The scroll position is the index's share of the list, so index 5 of 20 gives
                // 0.25.
                uiScrollBar.value = _idx/(float) content.Length;
            }
        }
        SelectedListEntry = content[_idx].text;
        SelectedListIndex = _idx;
    }

    public void InternalOnClicked(int _idx, string _text)
    {
        // Clicks do not move the scrollbar.
        doSelect(_idx, false);
        if ((bool) OnSelectedEventReceiver)
        {
            // A null method name falls back to OnListSelectionChanged; DontRequireReceiver lets a
            // missing method pass without an error.
            if (OnSelectedEventReceiverMethodName != null)
            {
                OnSelectedEventReceiver.SendMessage(OnSelectedEventReceiverMethodName, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                OnSelectedEventReceiver.SendMessage("OnListSelectionChanged", SendMessageOptions.DontRequireReceiver);
            }
        }
        OnSelected(SelectedListIndex, SelectedListEntry);
    }

    /// <summary>
    /// Hook for subclasses, called after each click with the new index and text; it is empty here.
    /// </summary>
    protected virtual void OnSelected(int _idx, string _text)
    {
    }
}
