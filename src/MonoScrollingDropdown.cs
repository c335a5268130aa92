/*
 * Drives a dropdown whose entries are cloned list items laid out in a grid inside a scrollable
 * view. Initialize finds its child widgets by fixed hierarchy names, either in Awake or lazily on
 * the first call. AddEntry adds one clone per entry, ToggleList opens or closes the view and sizes
 * it to its contents, and ItemSelected records the choice and closes the view. The current-value
 * highlight is only applied when an entry is added, so value must be set before the entries are
 * added.
 */
using UnityEngine;

public class MonoScrollingDropdown : MonoBehaviour
{
	public GameObject ListItem;

	UIGrid grid;

	UIPanel	panel;

	UISprite viewPanel;

	UISprite viewPanelHighlight;

	UISprite scrollHighlight;

	UIScrollBar scrollBar;

	UILabel label;
	
	Transform myTransform;

	/// <summary>
	/// The text of the selected entry; AddEntry compares against it to highlight the matching row.
	/// </summary>
	public string value;

	private bool isInitialized;	
	
	protected void Awake()
	{
		if (!isInitialized)
		{
			Initialize();
		}
	}
	
	private void Initialize()
	{
		myTransform = this.transform;

		grid = myTransform.FindChild("PanelView").FindChild("UIPanel").FindChild("Grid").GetComponent<UIGrid>();
		
		panel = myTransform.FindChild("PanelView").FindChild("UIPanel").GetComponent<UIPanel>();

		viewPanel = myTransform.FindChild("PanelView").FindChild("BackLighted").GetComponent<UISprite>();

		scrollBar = myTransform.FindChild("PanelView").FindChild("Scroll_Bar").GetComponent<UIScrollBar>();

		viewPanelHighlight = scrollBar.transform.FindChild("BackLighted").GetComponent<UISprite>();

		scrollHighlight = scrollBar.transform.FindChild("Foreground").GetComponent<UISprite>();

		label = myTransform.FindChild("Label Button").FindChild("Label").GetComponent<UILabel>();

		grid.Reposition();
		isInitialized = true;
	}

	public void ToggleList()
	{
		
		if (!isInitialized)
		{
			Initialize();
		}
		
		grid.Reposition();

		// Flips the first child's active state, which shows or hides the list.
		myTransform.GetChild(0).gameObject.SetActive(!myTransform.GetChild(0).gameObject.activeSelf);

		// Height fits all rows plus 2, clamped between one row and 442. For example, 5 rows of 40
		// give 202, 20 rows give 802 clamped to 442, and 0 rows give 2 raised to 40.
		viewPanel.height = (int)Mathf.Clamp(grid.transform.childCount * grid.cellHeight + 2, grid.cellHeight, 442);

		viewPanelHighlight.height = viewPanel.height;

		scrollHighlight.height = viewPanel.height;
	}

	public void ItemSelected(string _text)
	{
		value = _text;
		label.text = _text;
		myTransform.GetChild(0).gameObject.SetActive(false);
	}

	public void AddEntry(string _text)
	{
		
		if (!isInitialized)
		{
			Initialize();
		}
		
		GameObject go = GameObject.Instantiate(ListItem);		
		go.name = _text;
		go.transform.parent = grid.transform;
		// Placed at z -1 before the grid repositions it.
		go.transform.localPosition = new Vector3(0, 0, -1);
		go.transform.localScale = new Vector3(1,1,1);
        go.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = _text;
		go.SetActive(true);

        if (_text == value)
        {
            UISprite Row_Highlight = go.transform.FindChild("Row_Highlight").gameObject.GetComponent<UISprite>();

            // A dark highlight marks the row whose text equals the current value.
            Row_Highlight.color = new Color(.25f, .25f, .25f, 1);
        }
		
		grid.Reposition();
		
    }
}
