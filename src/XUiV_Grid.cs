/*
 * Builds a grid view from layout attributes, then attaches an NGUI panel and grid to its own game
 * object in InitView. ParseAttribute gives each attribute to the base view first and handles only
 * the grid keys the base rejects. SetDefaults resets those keys beforehand. The Columns, Rows and
 * sort-order setters raise isDirty, which Update checks to push the per-line limit and sort order
 * into the components. Update also requests a reposition every frame.
 */
using System;
using UnityEngine;

public class XUiV_Grid : XUiView
{
	public XUiV_Grid(string _id)
		: base(_id)
	{
	}

	public UIGrid Grid
	{
		get
		{
			return mGrid;
		}
		set
		{
			mGrid = value;
		}
	}

	public UIGrid.Arrangement Arrangement
	{
		get
		{
			return mArrangement;
		}
		set
		{
			mArrangement = value;
		}
	}

	public int Columns
	{
		get
		{
			return mColumns;
		}
		set
		{
			mColumns = value;
			isDirty = true;
		}
	}

	public int Rows
	{
		get
		{
			return mRows;
		}
		set
		{
			mRows = value;
			isDirty = true;
		}
	}

	public int CellWidth
	{
		get
		{
			return mCellWidth;
		}
		set
		{
			mCellWidth = value;
		}
	}

	public int CellHeight
	{
		get
		{
			return mCellHeight;
		}
		set
		{
			mCellHeight = value;
		}
	}

	public XUiView CellTemplate
	{
		get
		{
			return mCellTemplate;
		}
		set
		{
			mCellTemplate = value;
		}
	}

	public bool RepeatContent
	{
		get
		{
			return mRepeatContent;
		}
		set
		{
			mRepeatContent = value;
		}
	}

	/// <summary>
	/// The field initializer makes this true; when it is false, the panel's sorting order is forced
	/// to 0 whatever PanelSortOrder holds.
	/// </summary>
	public bool AllowSortOrder
	{
		get
		{
			return mAllowSortOrder;
		}
		set
		{
			if (mAllowSortOrder != value)
			{
				mAllowSortOrder = value;
				isDirty = true;
			}
		}
	}

	public int PanelSortOrder
	{
		get
		{
			return mPanelSortOrder;
		}
		set
		{
			if (mPanelSortOrder != value)
			{
				mPanelSortOrder = value;
				isDirty = true;
			}
		}
	}

	public override void InitView()
	{
		base.InitView();
		mPanel = uiTransform.gameObject.AddComponent<UIPanel>();
		// The grid draws in its own panel two steps above this view, e.g. a view at depth 5 gets
		// panel depth 7.
		mPanel.depth = Depth + 2;
		mPanel.sortingOrder = ((!mAllowSortOrder) ? 0 : PanelSortOrder);
		Grid = uiTransform.gameObject.AddComponent<UIGrid>();
		Grid.hideInactive = true;
		Grid.arrangement = Arrangement;
		Grid.pivot = pivot;
		// maxPerLine counts cells along the arrangement axis: Columns for horizontal, Rows
		// otherwise; in NGUI, 0 leaves a line unbounded.
		if (Arrangement == UIGrid.Arrangement.Horizontal)
		{
			Grid.maxPerLine = Columns;
		}
		else
		{
			Grid.maxPerLine = Rows;
		}
		Grid.cellWidth = CellWidth;
		Grid.cellHeight = CellHeight;
		uiTransform.localScale = Vector3.one;
		uiTransform.localPosition = new Vector3(position.x, position.y, 0f);
	}

	public void RefreshGrid()
	{
		mPanel.sortingOrder = ((!mAllowSortOrder) ? 0 : PanelSortOrder);
		mPanel.SetDirty();
	}

	public override void Update(float _dt)
	{
		// isDirty is set by the Columns, Rows, AllowSortOrder and PanelSortOrder setters.
		if (isDirty)
		{
			if (Arrangement == UIGrid.Arrangement.Horizontal)
			{
				Grid.maxPerLine = Columns;
			}
			else
			{
				Grid.maxPerLine = Rows;
			}
			RefreshGrid();
		}
		// Repositioning every frame lays out cells that were just activated or hidden without
		// callers asking.
		Grid.repositionNow = true;
		base.Update(_dt);
	}

	public override void SetDefaults(XUiController _parent)
	{
		base.SetDefaults(_parent);
		Columns = 0;
		Rows = 0;
		CellWidth = 0;
		CellHeight = 0;
		Arrangement = UIGrid.Arrangement.Horizontal;
		RepeatContent = false;
		PanelSortOrder = 0;
	}

	public override bool ParseAttribute(string attribute, string value, XUiController _parent)
	{
		// A key the base view accepts never reaches the grid cases below.
		if (!base.ParseAttribute(attribute, value, _parent))
		{
			switch (attribute)
			{
			case "columns":
				Columns = int.Parse(value);
				break;
			case "rows":
				Rows = int.Parse(value);
				break;
			case "cell_width":
				CellWidth = int.Parse(value);
				break;
			case "cell_height":
				CellHeight = int.Parse(value);
				break;
			case "arrangement":
				// The name is matched case-insensitively; an unknown name or malformed number
				// throws rather than returning false.
				Arrangement = (UIGrid.Arrangement)Enum.Parse(typeof(UIGrid.Arrangement), value, true);
				break;
			case "repeat_content":
				RepeatContent = bool.Parse(value);
				break;
			case "panel_sortorder":
				PanelSortOrder = int.Parse(value);
				break;
			case "allow_sortorder":
				AllowSortOrder = bool.Parse(value);
				break;
			default:
				// False reports the key as unknown to this view.
				return false;
			}
			return true;
		}
		return true;
	}

	private int mColumns;

	private int mRows;

	private int mPanelSortOrder;

	private UIPanel mPanel;

	private UIGrid mGrid;

	private UIGrid.Arrangement mArrangement;

	private int mCellWidth;

	private int mCellHeight;

	private XUiView mCellTemplate;

	private bool mRepeatContent;

	private bool mAllowSortOrder = true;
}
