/*
 * Shows a pop-up list of clickable entries at the mouse position and hides it when the left button
 * is released outside it. SetupItems stores the entries and marks the controller dirty. The next
 * Update binds them to the XUiC_PopupMenuItem children under ListParent, hides spare rows, sizes
 * the frames from MenuWidth and the entry count, and shows the view. Init publishes the instance
 * through the static Current.
 */
using System.Collections.Generic;
using UnityEngine;

// MENU

public class XUiC_PopupMenu : XUiController
{
	public static XUiC_PopupMenu Current;

	private List<MenuItemEntry> menuItems = new List<MenuItemEntry>();

	private Vector2i offsetPosition;

	public bool IsOver;

	private XUiController listParent;

	private XUiController borderFrame;

	private XUiController backgroundFrame;

	private int menuWidth;

	public int MenuWidth
	{
		get
		{
			return this.menuWidth;
		}
		private set
		{
			this.menuWidth = value;
		}
	}

	public void SetupItems(List<MenuItemEntry> newMenuItems, Vector2i offsetPosition)
	{
		this.menuItems.Clear();
		// Width is reset to 0 here so that AssignMenuWidth can build it up again for the new
		// entries.
		this.MenuWidth = 0;
		// The caller's list is kept by reference, so a later ClearItems empties that same list.
		this.menuItems = newMenuItems;
		// The menu is placed at the mouse position at call time plus the given offset.
		this.offsetPosition = XUi.GetMouseXUIPosition() + offsetPosition;
		base.IsDirty = true;
	}

	internal void AssignMenuWidth(int newMenuWidth)
	{
		// Width only grows, so it keeps the widest value reported since the last reset.
		if (newMenuWidth > this.MenuWidth)
		{
			this.MenuWidth = newMenuWidth;
		}
	}

	public void ClearItems()
	{
		this.menuItems.Clear();
		base.IsDirty = true;
	}

	public override void Init()
	{
		base.Init();
		XUiC_PopupMenu.Current = this;
		this.listParent = base.GetChildById("ListParent");
		this.borderFrame = base.GetChildById("border");
		this.backgroundFrame = base.GetChildById("background");
		this.viewComponent.IsVisible = false;
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		// Requiring IsDirty to be false stops the menu from closing in the same frame that
		// SetupItems is handled. While IsOver is true, a click inside the menu leaves it open.
		if (this.menuItems.Count > 0 && !base.IsDirty && Input.GetMouseButtonUp(0) && !this.IsOver)
		{
			this.ClearItems();
		}
		if (base.IsDirty)
		{
			if (this.menuItems.Count == 0)
			{
				base.IsDirty = false;
				this.viewComponent.IsVisible = false;
				return;
			}
			// Rows come only from existing children, so entries beyond the child count are not
			// shown.
			XUiController[] childrenByType = this.listParent.GetChildrenByType<XUiC_PopupMenuItem>();
			for (int i = 0; i < childrenByType.Length; i++)
			{
				XUiC_PopupMenuItem xUiC_PopupMenuItem = (XUiC_PopupMenuItem)childrenByType[i];
				if (i < this.menuItems.Count)
				{
					xUiC_PopupMenuItem.ItemEntry = this.menuItems[i];
					xUiC_PopupMenuItem.ViewComponent.IsVisible = true;
				}
				else
				{
					xUiC_PopupMenuItem.ItemEntry = null;
					xUiC_PopupMenuItem.ViewComponent.IsVisible = false;
				}
			}
			for (int j = 0; j < childrenByType.Length; j++)
			{
				XUiC_PopupMenuItem xUiC_PopupMenuItem2 = (XUiC_PopupMenuItem)childrenByType[j];
				xUiC_PopupMenuItem2.SetWidth(this.MenuWidth + 60);
			}
			// Each row is 43 units high and 60 wider than MenuWidth, and the border adds 6 to both
			// sizes. Example: 3 entries with MenuWidth 100 give a 160 by 129 list and a 166 by 135
			// border.
			this.listParent.ViewComponent.Size = new Vector2i(this.MenuWidth + 60, this.menuItems.Count * 43);
			this.backgroundFrame.ViewComponent.Size = new Vector2i(this.MenuWidth + 60, this.menuItems.Count * 43);
			this.borderFrame.ViewComponent.Size = new Vector2i(this.MenuWidth + 60 + 6, this.menuItems.Count * 43 + 6);
			this.viewComponent.Size = new Vector2i(this.MenuWidth + 60 + 6, this.menuItems.Count * 43 + 6);
			base.IsDirty = false;
			this.viewComponent.IsVisible = true;
			this.viewComponent.Position = this.offsetPosition;
		}
	}
}
public class MenuItemEntry
{
	public event XUiEvent_MenuItemClicked ItemClicked;

	public string Text { get; set; }

	public string IconName { get; set; }

	public bool IsEnabled { get; set; }

	public object Tag { get; set; }

	public void HandleItemClicked()
	{
		if (this.ItemClicked != null)
		{
			this.ItemClicked(this);
		}
	}
}
