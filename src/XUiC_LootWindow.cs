/*
 * Runs the loot container window. SetTileEntityChest binds the window to a container, sizes every
 * frame part to that container's grid and fills the slots, and the sort button sorts the stacks.
 * OpenContainer marks the container as being accessed. CloseContainer plays the close sound, saves
 * and unlocks the container, then unbinds the window. While the window is shown, pressing and
 * releasing the activate key closes the container and all windows, ignoring a press still held
 * from opening.
 */
using UnityEngine;

public class XUiC_LootWindow : XUiController
{
	public override void Init()
	{
		base.Init();
		this.lootContainer = base.GetChildByType<XUiC_LootContainer>();
		this.windowNameLabel = (XUiV_Label)this.GetChildById("windowName").ViewComponent;
		this.windowNamePanel = (XUiV_Panel)this.GetChildById("windowNamePanel").ViewComponent;
		this.windowNameIcon = (XUiV_Sprite)this.GetChildById("windowNameIcon").ViewComponent;
		this.windowBackground = (XUiV_Sprite)this.GetChildById("windowBackground").ViewComponent;
		this.windowFrame = (XUiV_Rect)this.GetChildById("windowFrame").ViewComponent;
		this.windowFrameGlow = (XUiV_Sprite)this.GetChildById("windowFrameGlow").ViewComponent;
		this.autoStackFillButton = this.GetChildById("clAutoStackFill");
		this.autoSortButton = this.GetChildById("clAutoSortButton");
		this.sortButton = this.GetChildById("clSortButton");
		this.sortButton.OnPress += this.sortButton_OnPress;
	}

	private void sortButton_OnPress(XUiController _sender, OnPressEventArgs _e)
	{
		XUiM_LootContainer.SortStacks();
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		if (!this.windowGroup.isShowing)
		{
			return;
		}
		// activateKeyReleased starts false on open and becomes true only once the key is seen up,
		// so the press that opened the window cannot close it.
		if (!PlayerInputManager.Instance.PlayerList[0].Activate.IsPressed)
		{
			this.activateKeyReleased = true;
		}
		if (!this.activateKeyReleased)
		{
			return;
		}
		if (PlayerInputManager.Instance.PlayerList[0].Activate.IsPressed)
		{
			this.activateButtonPressed = true;
		}
		// Closing needs a fresh press followed by its release.
		if (PlayerInputManager.Instance.PlayerList[0].Activate.WasReleased && this.activateButtonPressed)
		{
			this.activateButtonPressed = false;
			this.CloseContainer();
			bool closedAny = GameManager.Instance.windowManager.CloseAllOpenWindows(null);
		}
	}

	public void SetTileEntityChest(string _lootContainerName, TileEntityLootContainer _te)
	{
		this.te = _te;
		this.LootWindowName = _lootContainerName;
		this.windowNameLabel.Text = this.LootWindowName;
		// A null container, as passed by CloseContainer, only clears the name label.
		if (this.te != null)
		{
			Vector2i unitPadding = new Vector2i(3, 3);
			Vector2i unitGridSize = this.te.GetContainerSize();
			// Each grid cell is 75 units. A 5 by 4 container gives 375 by 300, making the window
			// 375 by 343, the frame 378 by 303, the title bar 378 by 43 and the label 265 wide.
			Vector2i contentSize = new Vector2i(unitGridSize.x * 75, this.te.GetContainerSize().y * 75);
			this.ViewComponent.Size = contentSize + new Vector2i(0, 43);
			this.windowNameIcon.Size = contentSize + unitPadding + new Vector2i(0, 46);
			this.windowFrame.Size = contentSize + unitPadding;
			XUiV_Sprite backgroundSprite = this.windowBackground;
			Vector2i size;
			this.windowNamePanel.Size = (size = new Vector2i(contentSize.x + 3, 43));
			backgroundSprite.Size = size;
			this.windowNameLabel.Size = new Vector2i(contentSize.x - 110, 43);
			this.lootContainer.SetSlots(this.te, this.te.GetItems());
			if (this.autoStackFillButton != null)
			{
				// The buttons show only when the grid is wider than 210 units: two columns (150)
				// hide them and three columns (225) show them. They are placed 70 and 40 units
				// left of the right edge.
				this.autoStackFillButton.ViewComponent.IsVisible = (contentSize.x > 210);
				this.autoStackFillButton.ViewComponent.UiTransform.localPosition = new Vector3(contentSize.x - 70, this.autoStackFillButton.ViewComponent.Position.y, 0f);
			}
			if (this.autoSortButton != null)
			{
				this.autoSortButton.ViewComponent.IsVisible = (contentSize.x > 210);
				this.autoSortButton.ViewComponent.Position = new Vector2i(contentSize.x - 40, this.autoSortButton.ViewComponent.Position.y);
				((XUiV_Label)this.autoSortButton.ViewComponent).ForcePositionUpdate = true;
			}
		}
	}

	public override void OnOpen()
	{
		// Does not call base.OnOpen; OpenContainer does that when a container is opened.
		this.activateKeyReleased = false;
	}

	public void OpenContainer()
	{
		base.OnOpen();
		GameManager instance = GameManager.Instance;
		// Needs a bound container, so SetTileEntityChest must run first.
		this.te.SetUserAccessing(true);
		this.lootContainer.SetSlots(this.te, this.te.GetItems());
	}

	public void CloseContainer()
	{
		if (this.te == null)
		{
			return;
		}
		GameManager instance = GameManager.Instance;
		if (LootContainer.lootList[this.te.lootListIndex] != null && LootContainer.lootList[this.te.lootListIndex].soundClose != null)
		{
			Audio.Manager.BroadcastPlay(LootContainer.lootList[this.te.lootListIndex].soundClose);
		}
		// The world position is read before the window is unbound, because unbinding sets the
		// container to null.
		Vector3i vector3i = this.te.ToWorldPos();
		this.te.SetModified();
		this.te.SetUserAccessing(false);
		instance.TEUnlockServer(this.te.GetClrIdx(), vector3i, this.te.entityId);
		// With the container cleared, a second CloseContainer call returns at once.
		this.SetTileEntityChest(string.Empty, null);
		base.OnClose();
	}

	public Vector3i GetLootBlockPos()
	{
		// Returns Vector3i.zero when no container is bound.
		return (this.te == null) ? Vector3i.zero : this.te.ToWorldPos();
	}

	private TileEntityLootContainer te;

	private string LootWindowName;

	private XUiC_LootContainer lootContainer;

	private XUiV_Panel windowNamePanel;

	private XUiV_Label windowNameLabel;

	private XUiV_Sprite windowNameIcon;

	private XUiV_Sprite windowBackground;

	private XUiV_Sprite windowFrameGlow;

	private XUiV_Rect windowFrame;

	private XUiController autoStackFillButton;

	private XUiController autoSortButton;

	private XUiController sortButton;

	private bool activateButtonPressed;

	private bool activateKeyReleased;
}
