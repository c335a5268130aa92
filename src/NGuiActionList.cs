/*
 * Keeps a list of NGuiAction objects in step with button instances under a scroll panel's grid or
 * table. Each Add clones the button prefab, or a small blank label for separators, under the
 * layout root. It then wires a tooltip listener and an NGuiActionButtonUI and binds the action
 * through SetAt. Actions and Buttons share indices, so both are appended and cleared together.
 * Selection tracks one action and its index, and clicks from buttons arrive through OnClick and
 * OnDoubleClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGuiActionList : MonoBehaviour
{
	// Public Members
    public Transform PrefabButton;
    public int VerticalPadding;
    public List<NGuiAction> Actions = new List<NGuiAction>();
	public NGuiAction Selected;
	/// <summary>
	/// Set to -1 when nothing is selected or when the selected action is not in Actions.
	/// </summary>
	public int SelectedIdx;

    // Private Members
    private bool IsSetup;
	private Transform Root;
	private UIGrid Grid;
	private UITable Table;

    /// <summary>
    /// Button instances, index-aligned with Actions.
    /// </summary>
    private List<GameObject> Buttons = new List<GameObject>();

	public int Count { get { return Actions.Count; } }
	
	protected void Awake()
    {
		if (! IsSetup)
        {
			setup();
        }
    }

    void setup()
    {
        Transform hierarchyRoot = transform.FindChild("_ScrollPanel/ClipArea/SpriteContainer");

        // Cell size comes from the prefab's ColumnA sprite, or from its Root sprite when there is
        // none; with neither, the grid keeps its own cell size.
        Transform sizeReference = PrefabButton.FindInChilds("ColumnA");
        if (sizeReference == null)
        {
            sizeReference = PrefabButton.FindInChilds("Root");
        }
        UISprite sizeSprite = (sizeReference != null) ? sizeReference.GetComponent<UISprite>() : null;

        Transform uiGridTransform = null;
        bool uiGridFound = ((uiGridTransform = hierarchyRoot.FindChild("UIGrid")) != null);

        if (uiGridFound)
        {
            Grid = uiGridTransform.GetComponent<UIGrid>();
            if (sizeSprite != null)
            {
                Grid.cellWidth = sizeSprite.width;
                Grid.cellHeight = sizeSprite.height + VerticalPadding;
            }

            Root = uiGridTransform;
        }

        Transform uiTableTransform = null;
        bool uiTableFound = ((uiTableTransform = hierarchyRoot.FindChild("UITable")) != null);

        // When both a grid and a table exist, the table becomes Root because it is checked last.
        if (uiTableFound)
        {
            Table = uiTableTransform.GetComponent<UITable>();
            Root = uiTableTransform;
        }

        IsSetup = true;
    }

    protected void OnEnable()
    {
        foreach (NGuiAction nguiAction in Actions)
        {
            if (nguiAction != null)
            {
                nguiAction.UpdateUI();
            }
        }

        // Runs after every action has refreshed its button, so the layout reflects buttons that
        // were shown or hidden while disabled.
        Reposition();
    }    

	// Selection Operations
	public void Select (int _idx) 
	{
		Select((_idx >= 0 && _idx < Actions.Count) ? Actions[_idx] : null);
	}
	public void Select (NGuiAction _action) 
	{
		// The previous selection is unchecked only when it differs from the new one and is
		// currently checked.
		if (Selected != null)
		{
			if (Selected != _action)
			{
				if (Selected.IsChecked())
				{
					Selected.OnSelect(false);
				}
			}
		}

		Selected = _action;
		SelectedIdx = -1;
		for (int i = 0; _action != null && i < Actions.Count; ++i)
		{
			if (Actions[i] != null && Actions[i].Equals(_action))
			{
				SelectedIdx = i;
				break;
			}
		}

		if (_action != null)
		{
			_action.OnSelect(true);
		}
	}

	// Pass events along
	public void OnDoubleClick (NGuiAction _action)
	{
		_action.OnDoubleClick();
	}
	public void OnClick (NGuiAction _action)
	{
		Select(_action);
		_action.OnClick();
	}

	public void SetAt(int _idx, NGuiAction _action)
	{
        NGuiActionButtonUI nguiActionButtonUI = Buttons[_idx].GetComponent<NGuiActionButtonUI>();
        nguiActionButtonUI.SetAction(_action, this);

        Actions[_idx] = _action;
		if (_action != null)
		{
            _action.SetUIInterface(nguiActionButtonUI);
			nguiActionButtonUI.UpdateUI();
		}

        // A null or inactive action leaves its slot hidden rather than removed, so indices stay
        // stable.
        Buttons[_idx].SetActive(_action != null && _action.IsActive());
    }

	public void AddEmpty (int _cnt)
	{
		for (int i = 0; i < _cnt; ++i)
		{
			// Null entries reserve hidden slots that SetAt can fill later.
			Add((NGuiAction)null);
		}
	}

	public void Add (List<NGuiAction> _actions)
	{
		foreach (NGuiAction action in _actions)
        {
            Add(action);
        }
    }

    public void Add (NGuiAction _action)
	{
		if (! IsSetup)
        {
			setup();
        }

		GameObject instance;
		if (_action == NGuiAction.Separator)
		{
            GameObject holder = new GameObject("_Empty");
            UILabel lbl = holder.AddComponent<UILabel>();
            lbl.height = 10;
            instance = NGUITools.AddChild(Root.gameObject, holder);
            // NGUITools.AddChild instantiates a copy, so the template holder is destroyed right
            // after.
            Destroy(holder);
        }
		else
		{
			instance = NGUITools.AddChild(Root.gameObject, PrefabButton.gameObject);
		}

		// Add events
        NGuiEventListener.Get(instance).onTooltip = UIButtonTooltip;
        NGuiActionButtonUI buttonUI = instance.AddComponent<NGuiActionButtonUI>();

		Buttons.Add(instance);
		Actions.Add(_action);

		SetAt(Actions.Count - 1, _action);
	}
    private void UIButtonTooltip(GameObject sender, bool over)
    {
        int index = Buttons.IndexOf(sender);
        // Hovering an object that is not in the list, or leaving a button, clears the tooltip.
        if (index >= 0 && over)
        {
            NGuiTooltip.ShowText(Actions[index].GetTooltip());
        }
        else
        {
            NGuiTooltip.ShowText(null);
        }
    }

    public void Reposition ()
	{
		// Manually force reposition
		if (Table) Table.repositionNow = true;
		if (Grid) Grid.repositionNow = true;
	}
	
	public void Clear ()
	{
		if (! IsSetup)
        {
			setup();
        }

		// Actions are detached from their buttons before the buttons are destroyed.
		foreach (NGuiAction action in Actions)
        {
            if (action != null)
            {
                action.SetUIInterface(null);
            }
        }

        Actions.Clear();

		foreach (GameObject instance in Buttons)
        {
            Destroy(instance);
        }

        Buttons.Clear();

        Reposition();

		Selected = null;
		SelectedIdx = -1;
	}
}
