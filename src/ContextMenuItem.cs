/*
 * Base behaviour for one row of a layered context menu that acts on the item held by
 * UIContextMenuManager. Initialize binds the row's child widgets and lays out icon, pre-text and
 * text from the virtual hooks; PostInitialize lets subclasses adjust state afterwards.
 * GetItemWidth and ApplyPostWidthDifference let the level give rows a common width. Pressing a
 * navigator row opens its submenu, releasing any other row runs ExecuteAction, and hovering arms a
 * timer that Update uses to open the submenu after a short delay. Initialize, ExecuteAction,
 * Navigate and Update first hide the whole menu if the item or its stack is gone or empty.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public abstract class ContextMenuItem : MonoBehaviour
{
	protected UIContextMenuManager contextMenuManager;
	protected ContextMenuLevel contextMenuLevel;
	protected ContextMenuItemMetaData metaData;

	protected BoxCollider backgroundCollider;
	protected UISprite backgroundHighlight;
	protected UIButton backgroundHighlightBtn;
	protected UISprite icon;
	protected UILabel lblContent;
	protected UILabel lblPreContent;
	protected UISprite arrow;

	/// <summary>
	/// Grey that subclasses apply to the text of rows that cannot be used right now.
	/// </summary>
	protected Color disabledColor = new Color(0.65f, 0.65f, 0.65f, 1f);
	/// <summary>
	/// Set by ExecuteAction; OnPress skips execution once it is true, so releasing the row again
	/// does not repeat the action.
	/// </summary>
	protected bool hasExecuted = false;
	/// <summary>
	/// Level object that this row's last Navigate opened. Comparing it with
	/// contextMenuLevel.childContextMenuLevel tells whether this row's own submenu is the one
	/// currently open.
	/// </summary>
	protected GameObject openedContextMenuLevel = null;

	/// <summary>
	/// Seconds of hover before Update opens the child menu. It is measured on realtimeSinceStartup,
	/// so it is not affected by the time scale.
	/// </summary>
	private const float OPEN_CHILD_MENU_DELAY = 0.4f;
	/// <summary>
	/// True while the row is held in the Hover look with its collider off, because its submenu is
	/// open and the pointer has left the row.
	/// </summary>
	private bool isChildMenuOpenedStuck = false;
	/// <summary>
	/// Realtime deadline for the hover timer; 0 means no timer is pending.
	/// </summary>
	private float openChildMenuTime = 0;
	/// <summary>
	/// Whether the pending timer should also open the submenu, or only make this level top-most.
	/// </summary>
	private bool shouldOpenChildMenu = false;
	/// <summary>
	/// Frame of the last press or release, so OnHover ignores hover events raised in that same
	/// frame.
	/// </summary>
	private int pressFrameCount = 0;

	protected ContextMenuItem()
	{
	}

	public UILabel GetContentLabel()
	{
		return this.lblContent;
	}

	/// <summary>
	/// Width from the leftmost visible element to the right edge of the main label, using world x
	/// distances. Example: icon at x 10 and label at x 40 with width 60 gives 30 + 60 = 90.
	/// </summary>
	public virtual int GetItemWidth()
	{
		if (this.UseIcon())
		{
			return (int)(this.lblContent.transform.position.x - this.icon.transform.position.x) + this.lblContent.width;
		}
		else
		{
			if (this.UsePreText().Length > 0)
			{
				return (int)(this.lblContent.transform.position.x - this.lblPreContent.transform.position.x) + this.lblContent.width;
			}
			else
			{
				return this.lblContent.width;
			}
		}
	}

	/// <summary>
	/// Caches the manager, level and metadata. When the item is gone it returns early and leaves
	/// the widget fields null; otherwise it binds the child widgets by name and lays them out
	/// horizontally.
	/// </summary>
	public virtual void Initialize(UIContextMenuManager _contextMenuManager, ContextMenuLevel _contextMenuLevel, ContextMenuItemMetaData _metaData)
	{
		this.contextMenuManager = _contextMenuManager;
		this.contextMenuLevel = _contextMenuLevel;
		this.metaData = _metaData;

		if (this.contextMenuManager.GetItem() == null || this.contextMenuManager.GetItem().GetItemStack() == null || this.contextMenuManager.GetItem().GetItemStack().IsEmpty())
		{
			UIContextMenuManager.HideContextMenu();
			return;
		}

		// The children Background, Icon, Text_Left, Text_Right and Arrow must exist on the row; if
		// one is missing, Find returns null and the .gameObject access throws.
		this.backgroundCollider = base.transform.Find("Background").gameObject.GetComponent<BoxCollider>();
		this.backgroundHighlight = base.transform.Find("Background").gameObject.GetComponent<UISprite>();
		this.backgroundHighlightBtn = base.transform.Find("Background").gameObject.GetComponent<UIButton>();
		this.icon = base.transform.Find("Icon").gameObject.GetComponent<UISprite>();
		this.lblPreContent = base.transform.Find("Text_Left").gameObject.GetComponent<UILabel>();
		this.lblContent = base.transform.Find("Text_Right").gameObject.GetComponent<UILabel>();
		this.arrow = base.transform.Find("Arrow").gameObject.GetComponent<UISprite>();

		// Makes this row the receiver of a UIInputRelay added to the background object, which is
		// the object carrying the row's collider.
		this.backgroundHighlight.gameObject.AddComponent<UIInputRelay>().receiver = this;

		// The marker text is set first, so the label holds it while the positions below read
		// lblPreContent.width. GetPreText replaces it at the end.
		this.lblPreContent.text = this.UsePreText();

		// Without an icon, the text starts 4 units right of where the icon sits. With an icon, the
		// pre-text starts after the icon's width plus 4. Each label is placed 4 units after the
		// previous one.
		if (!this.UseIcon())
		{
			if (this.UsePreText().Length > 0)
			{
				this.lblPreContent.transform.position = this.icon.transform.position + new Vector3(4, 0, 0);
				this.lblContent.transform.position = this.lblPreContent.transform.position + new Vector3(this.lblPreContent.width + 4, 0, 0);
			}
			else
			{
				this.lblContent.transform.position = this.icon.transform.position + new Vector3(4, 0, 0);
			}
		}
		else
		{
			if (this.UsePreText().Length > 0)
			{
				this.lblPreContent.transform.position = this.icon.transform.position + new Vector3(this.icon.width + 4, 0, 0);
				this.lblContent.transform.position = this.lblPreContent.transform.position + new Vector3(this.lblPreContent.width + 4, 0, 0);
			}
			this.icon.spriteName = this.GetIconSpriteName();
		}

		// The arrow is shown only for navigators, and the pre-text label only when UsePreText is
		// non-empty.
		this.arrow.gameObject.SetActive(this.IsNavigator());
		this.icon.gameObject.SetActive(this.UseIcon());
		this.lblPreContent.gameObject.SetActive(this.UsePreText().Length > 0);

		// GetText yields a localization key, which is looked up here with an empty fallback.
		this.lblContent.text = Localization.Get(GetText(), string.Empty);
		this.lblPreContent.text = this.GetPreText();
	}

	/// <summary>
	/// The base action only validates the item and marks the row executed. Overrides call it first
	/// and do their own work only when it returns true.
	/// </summary>
	protected virtual bool ExecuteAction()
	{
		if (this.contextMenuManager.GetItem() == null || this.contextMenuManager.GetItem().GetItemStack() == null || this.contextMenuManager.GetItem().GetItemStack().IsEmpty())
		{
			UIContextMenuManager.HideContextMenu();
			return false;
		}

		this.hasExecuted = true;
		return true;
	}

	/// <summary>
	/// Opens the level type from GetNavigationData next to this row, then records that level as
	/// this row's open submenu. A null Target, as in the default NavigationData, opens nothing.
	/// </summary>
	protected virtual void Navigate()
	{
		if (this.contextMenuManager.GetItem() == null || this.contextMenuManager.GetItem().GetItemStack() == null || this.contextMenuManager.GetItem().GetItemStack().IsEmpty())
		{
			UIContextMenuManager.HideContextMenu();
			return;
		}

		NavigationData navigationData = this.GetNavigationData();

		if (navigationData.Target == null)
		{
			return;
		}

		// A zero OpenPoint means none was given. The default is the background position plus its
		// full width in x and half its height in y, passed through TransformPoint. Example:
		// position (100, 50), width 200 and height 20 give the point (300, 60) before the
		// transform.
		Vector3 refPos = (navigationData.OpenPoint.x != 0 || navigationData.OpenPoint.y != 0 || navigationData.OpenPoint.z != 0) ? navigationData.OpenPoint : this.backgroundHighlight.transform.TransformPoint(new Vector3(this.backgroundHighlight.transform.position.x + this.backgroundHighlight.width, this.backgroundHighlight.transform.position.y + this.backgroundHighlight.height * .5f, 0));
		// A zero offset pair likewise falls back to (0, minus the background height).
		Vector2 flipOffsets = (navigationData.OpenPointsFlipOffsets.x != 0 || navigationData.OpenPointsFlipOffsets.y != 0) ? navigationData.OpenPointsFlipOffsets : new Vector2(0, this.backgroundHighlight.height * -1);
		this.contextMenuManager.OpenContextMenuLevel(navigationData.Target, refPos, flipOffsets);

		// Assumes the level just opened is now the manager's top-most level.
		this.openedContextMenuLevel = this.contextMenuManager.GetTopMostMenuLevel();
	}

	/// <summary>
	/// Widens the background by the given difference and moves a navigator's arrow right by the
	/// same amount, so the arrow stays at the edge. Example: width 150 and a difference of 30 give
	/// 180, with the arrow moved 30 units right.
	/// </summary>
	public void ApplyPostWidthDifference(int _widthDifference)
	{
		this.backgroundHighlight.width = this.backgroundHighlight.width + _widthDifference;
		if (this.IsNavigator())
		{
			this.arrow.transform.localPosition = new Vector3(this.arrow.transform.localPosition.x + _widthDifference, this.arrow.transform.localPosition.y, this.arrow.transform.localPosition.z);
		}
	}

	protected void OnPress(bool _isPressed)
	{

		if (_isPressed)
		{
			if (this.IsNavigator())
			{
				// Opens only if there is no child level, or if the open child belongs to another
				// row.
				if (this.contextMenuLevel.childContextMenuLevel == null || ((this.contextMenuLevel.childContextMenuLevel != null) && (this.contextMenuLevel.childContextMenuLevel != this.openedContextMenuLevel)))
				{
					// This level is made top-most before navigating, so the new submenu opens from
					// it.
					if (this.contextMenuManager.GetTopMostMenuLevel().gameObject != this.contextMenuLevel.gameObject)
					{
						this.contextMenuManager.MakeTopMostMenuLevel(this.contextMenuLevel.gameObject);
					}
					this.Navigate();
					this.contextMenuLevel.SendMessage("OnChildMenuLevelHover");
				}
			}
		}
		else
		{
			// The action runs on release, at most once; a true result closes the whole menu.
			if (!this.IsNavigator() && !this.hasExecuted)
			{
				if (this.ExecuteAction())
				{
					UIContextMenuManager.HideContextMenu();
				}
			}
		}

		// Recorded for both press and release.
		pressFrameCount = Time.frameCount;
	}

	protected void ResetHoverTimer()
	{
		this.openChildMenuTime = 0;
	}

	/// <summary>
	/// Undoes the stuck highlight set while a submenu was open: re-enables the collider and returns
	/// the button to Normal.
	/// </summary>
	protected void ResetHoverState()
	{
		if (this.isChildMenuOpenedStuck)
		{
			this.backgroundCollider.enabled = true;
			this.backgroundHighlightBtn.SetState(UIButtonColor.State.Normal, false);
			this.isChildMenuOpenedStuck = false;
		}
	}

	/// <summary>
	/// When hover enters, this either refreshes an open submenu or arms the open timer. When hover
	/// leaves while this row's submenu is open, it holds the highlight and turns the collider off.
	/// In both cases the parent level is notified.
	/// </summary>
	protected virtual void OnHover(bool _isHovering)
	{
		if (Time.frameCount == pressFrameCount)
		{
			return;
		}

		if (_isHovering)
		{
			if (this.contextMenuLevel.childContextMenuLevel != null && this.contextMenuLevel.childContextMenuLevel == this.openedContextMenuLevel)
			{
				this.contextMenuLevel.SendMessage("OnChildMenuLevelHover");
			}
			else
			{
				// Example: hovering at 12.0 s arms a deadline of 12.4 s, which Update checks.
				this.openChildMenuTime = Time.realtimeSinceStartup + OPEN_CHILD_MENU_DELAY;
				this.shouldOpenChildMenu = true;
			}

			this.contextMenuLevel.SendMessage("OnMenuLevelHover");
		}
		else
		{
			if (this.contextMenuLevel.childContextMenuLevel != null && this.contextMenuLevel.childContextMenuLevel == this.openedContextMenuLevel)
			{
				// Turning the collider off keeps further pointer events off this row while its
				// submenu is open; ResetHoverState turns it back on.
				this.backgroundCollider.enabled = false;
				this.backgroundHighlightBtn.SetState(UIButtonColor.State.Hover, false);
				this.isChildMenuOpenedStuck = true;
			}
		}

		// Sends the hover state to the parent level's object as OnChildMenuLevelHover.
		if (this.contextMenuLevel.parentContextMenuLevel != null)
		{
			this.contextMenuLevel.parentContextMenuLevel.GetComponent<ContextMenuLevel>().SendMessage("OnChildMenuLevelHover", _isHovering);
		}
	}

	/// <summary>
	/// Re-arms the timer with shouldOpenChildMenu false, so when the timer fires Update only makes
	/// this level top-most. Also clears any stuck highlight.
	/// </summary>
	protected virtual void OnMenuLevelHover(bool _isHovering)
	{
		if (_isHovering)
		{
			this.openChildMenuTime = Time.realtimeSinceStartup + OPEN_CHILD_MENU_DELAY;
			this.shouldOpenChildMenu = false;
			this.ResetHoverState();
		}

		if (this.contextMenuLevel.parentContextMenuLevel != null)
		{
			this.contextMenuLevel.parentContextMenuLevel.GetComponent<ContextMenuLevel>().SendMessage("OnChildMenuLevelHover", _isHovering);
		}
	}

	/// <summary>
	/// Hover reported from a child level cancels the pending timer. If this row's submenu is the
	/// open one, the row is kept in the Hover look.
	/// </summary>
	protected virtual void OnChildMenuLevelHover(bool _isHovering)
	{
		if (_isHovering)
		{
			this.openChildMenuTime = 0;

			if (this.contextMenuLevel.childContextMenuLevel != null && this.contextMenuLevel.childContextMenuLevel == this.openedContextMenuLevel)
			{
				this.backgroundHighlightBtn.SetState(UIButtonColor.State.Hover, false);
				this.isChildMenuOpenedStuck = true;
			}
		}
	}

	/// <summary>
	/// Each frame, hides the menu when the item is gone; otherwise fires the hover timer once its
	/// deadline has passed.
	/// </summary>
	protected virtual void Update()
	{
		if (this.contextMenuManager.GetItem() == null || this.contextMenuManager.GetItem().GetItemStack() == null || this.contextMenuManager.GetItem().GetItemStack().IsEmpty())
		{
			UIContextMenuManager.HideContextMenu();
			return;
		}

		if (this.openChildMenuTime != 0)
		{
			if (Time.realtimeSinceStartup >= this.openChildMenuTime)
			{
				// Cleared first, so the timer fires only once.
				this.openChildMenuTime = 0;
				if (this.contextMenuManager.GetTopMostMenuLevel().gameObject != this.contextMenuLevel.gameObject)
				{
					this.contextMenuManager.MakeTopMostMenuLevel(this.contextMenuLevel.gameObject);
				}
				// Only OnHover on this row sets this to true; OnMenuLevelHover arms the same timer
				// with it false.
				if (this.shouldOpenChildMenu)
				{
					if (this.IsNavigator())
					{
						if (this.contextMenuLevel.childContextMenuLevel == null || ((this.contextMenuLevel.childContextMenuLevel != null) && (this.contextMenuLevel.childContextMenuLevel != this.openedContextMenuLevel)))
						{
							this.Navigate();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the grid's PlaceSound if one is given; otherwise plays the UIButtonSound on the menu's
	/// item, if there is one.
	/// </summary>
	protected virtual void PlayPlaceSound(NGuiInvGrid _invGrid = null)
	{
		if (_invGrid != null && _invGrid.PlaceSound != null)
		{
			AudioSource audioSource = NGUITools.PlaySound(_invGrid.PlaceSound);
		}
		else
		{
			// if no SoundClip is specified
			UIButtonSound snd = null;

			// Get the button the invItem belongs to
			NGuiDragAndDropItem item = contextMenuManager.GetItem();
			if (item != null)
			{
				// Get the button sound it uses
				if ((snd = item.gameObject.GetComponent<UIButtonSound>()) != null)
				{
					AudioSource audioSource = NGUITools.PlaySound(snd.audioClip, snd.volume, snd.pitch);
				}
			}
		}
	}

	/// <summary>
	/// Hooks for subclasses to override. These defaults give a plain row with the sprite
	/// ui_game_symbol_question and the key Unknown.
	/// </summary>
	protected virtual bool IsNavigator()
	{
		return false;
	}

	protected virtual bool UseIcon()
	{
		return true;
	}

	/// <summary>
	/// A non-empty value turns the pre-text label on and shifts the main label; the text actually
	/// shown comes from GetPreText.
	/// </summary>
	protected virtual string UsePreText()
	{
		return string.Empty;
	}

	protected virtual string GetIconSpriteName()
	{
		return "ui_game_symbol_question";
	}

	protected virtual string GetText()
	{
		return "Unknown";
	}

	protected virtual string GetPreText()
	{
		return string.Empty;
	}

	protected virtual NavigationData GetNavigationData()
	{
		return new NavigationData();
	}

	/// <summary>
	/// Empty hook for subclass setup that needs the widgets bound by Initialize.
	/// </summary>
	public virtual void PostInitialize()
	{
	}

	/// <summary>
	/// Where a navigator opens its submenu. Zero values for OpenPoint and OpenPointsFlipOffsets,
	/// which are the defaults of the optional parameters, make Navigate use its row-relative
	/// defaults.
	/// </summary>
	protected struct NavigationData
    {
		public readonly System.Type Target;
		public readonly Vector3 OpenPoint;
		public readonly Vector2 OpenPointsFlipOffsets;

		public NavigationData(System.Type _target, [Optional] Vector3 _openPoint, [Optional] Vector2 _openPointsFlipOffsets)
        {
			this.Target = _target;
			this.OpenPoint = _openPoint;
			this.OpenPointsFlipOffsets = _openPointsFlipOffsets;
        }
    }
}
