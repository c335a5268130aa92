/*
 * Shows a radial menu of activation commands for a block or entity and runs the chosen one when
 * the activate input is released. SetCurrentBlockData or SetCurrentEntityData fills the menu slots
 * in order with the enabled commands, stores each command's index on the slot's NGuiRadialButton,
 * and lays the slots out on a circle. Hovering a slot reports its index through OnRadialMenuHover.
 * CallContextAction then dispatches CommandIndex to the block or entity, closes the window and
 * sets CommandIndex to -1 so the action does not run again. The slots stay hidden for
 * waitTimeToOpen after the component is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000B82 RID: 2946
public class NGuiRadialContextMenu : MonoBehaviour
{
	// Token: 0x04003582 RID: 13698
	public static NGuiRadialContextMenu Instance;

	// Token: 0x04003583 RID: 13699
	public List<Transform> menuItem;

	// Token: 0x04003584 RID: 13700
	public Transform backgroundHighlight;

	// Token: 0x04003585 RID: 13701
	private int CommandIndex;

	// Token: 0x04003586 RID: 13702
	private bool isClosing;

	// Token: 0x04003587 RID: 13703
	private bool[] itemIsActive;

	// Token: 0x04003588 RID: 13704
	private Transform currentTransform;

	// Token: 0x04003589 RID: 13705
	private WorldBase currentWorld;

	// Token: 0x0400358A RID: 13706
	private Vector3i currentBlockPos;

	// Token: 0x0400358B RID: 13707
	private int currentClrIdx;

	// Token: 0x0400358C RID: 13708
	private BlockValue currentBlockValue;

	// Token: 0x0400358D RID: 13709
	private EntityAlive currentEntityFocusing;

	// Token: 0x0400358E RID: 13710
	private Entity currentEntity;

	// Token: 0x0400358F RID: 13711
	private bool isEntity;

	// Token: 0x04003590 RID: 13712
	private float onEnableTime;

	// Token: 0x04003591 RID: 13713
	private float waitTimeToOpen = 0.2f;

	// Token: 0x04003592 RID: 13714
	private PlayerActionsLocal playerInput;

	// Token: 0x06005A71 RID: 23153 RVA: 0x00234FF4 File Offset: 0x002331F4
	protected void Awake()
	{
		// Static reference to the most recently awakened menu; itemIsActive runs parallel to
		// menuItem and records which slots hold a command.
		NGuiRadialContextMenu.Instance = this;
		this.itemIsActive = new bool[this.menuItem.Count];
		for (int i = 0; i < this.menuItem.Count; i++)
		{
			this.menuItem[i].gameObject.SetActive(false);
			this.itemIsActive[i] = false;
		}
	}

	// Token: 0x06005A72 RID: 23154 RVA: 0x00235054 File Offset: 0x00233254
	protected void OnEnable()
	{
		// Slots are hidden here, and Update reveals them from itemIsActive once the delay has
		// passed.
		this.onEnableTime = Time.time;
		for (int i = 0; i < this.menuItem.Count; i++)
		{
			this.menuItem[i].gameObject.SetActive(false);
			this.itemIsActive[i] = false;
		}
		// Input for the first local player, which Update polls every frame.
		this.playerInput = PlayerInputManager.Instance.PlayerList[0];
	}

	// Token: 0x06005A73 RID: 23155 RVA: 0x002350B0 File Offset: 0x002332B0
	protected void Update()
	{
		// After 0.2 seconds, each slot is shown or hidden to match itemIsActive on every frame.
		if (Time.time - this.onEnableTime >= this.waitTimeToOpen)
		{
			for (int i = 0; i < this.menuItem.Count; i++)
			{
				this.menuItem[i].gameObject.SetActive(this.itemIsActive[i]);
			}
			this.backgroundHighlight.gameObject.SetActive(true);
		}
		if (this.playerInput != null)
		{
			// Releasing activate fires the current command; CallContextAction returns at once
			// while CommandIndex is -1.
			if (!this.playerInput.Activate.IsPressed)
			{
				this.CallContextAction();
			}
		}
	}

	// Token: 0x06005A74 RID: 23156 RVA: 0x00235144 File Offset: 0x00233344
	public void CallContextAction()
	{
		// -1 means the command has already run or none is pending.
		if (this.CommandIndex == -1)
		{
			return;
		}
		// isEntity is set by whichever Set method ran last.
		if (!this.isEntity)
		{
			Block.list[this.currentBlockValue.type].OnBlockActivated(this.CommandIndex, this.currentWorld, this.currentClrIdx, this.currentBlockPos, this.currentBlockValue, this.currentEntityFocusing);
		}
		else
		{
			this.currentEntity.OnEntityActivated(this.CommandIndex, this.currentBlockPos, this.currentEntityFocusing);
		}
		if (this.currentWorld == null)
		{
			Log.Out("NGuiRadialContextMenu: currentWorld is null!");
		}
		if (this.currentWorld.GetGameManager() == null)
		{
			Log.Out("NGuiRadialContextMenu: currentWorld.GetGameManager() is null!");
		}
		if (this.currentWorld.GetGameManager().GetWindowManager() == null)
		{
			Log.Out("NGuiRadialContextMenu: currentWorld.GetGameManager().GetWindowManager() is null!");
		}
		if (GUIWindowRadialMenu.ID == null)
		{
			Log.Out("NGuiRadialContextMenu: GUIWindowRadialMenu.ID is null!");
		}
		// Closing the window and clearing CommandIndex keep later frames from repeating the
		// action.
		this.currentWorld.GetGameManager().GetWindowManager().Close(GUIWindowRadialMenu.ID);
		this.isClosing = true;
		this.CommandIndex = -1;
	}

	// Token: 0x06005A75 RID: 23157 RVA: 0x00235278 File Offset: 0x00233478
	public void SetCurrentBlockData(WorldBase _world, Vector3i _blockPos, int _cIdx, BlockValue _blockValue, EntityAlive _entityFocusing)
	{
		// For the same block while the menu is still open, the existing buttons and selection are
		// kept, so repeated calls do not rebuild the menu.
		if (this.currentBlockPos == _blockPos && !this.isClosing)
		{
			return;
		}
		this.backgroundHighlight.gameObject.SetActive(false);
		this.currentWorld = _world;
		this.currentBlockPos = _blockPos;
		this.currentClrIdx = _cIdx;
		this.currentBlockValue = _blockValue;
		this.currentEntityFocusing = _entityFocusing;
		for (int i = 0; i < this.itemIsActive.Length; i++)
		{
			this.itemIsActive[i] = false;
		}
		BlockActivationCommand[] blockActivationCommands = Block.list[_blockValue.type].GetBlockActivationCommands(_world, _blockValue, _cIdx, _blockPos, _entityFocusing);
		// Default selection; createRadialButton replaces it with the first enabled command.
		this.CommandIndex = 0;
		int buttonCount = 0;
		// The enabled count sets the ring's radius and angular spacing before any button is
		// placed.
		int enabledCount = 0;
		for (int j = 0; j < blockActivationCommands.Length; j++)
		{
			if (blockActivationCommands[j].enabled)
			{
				enabledCount++;
			}
		}
		for (int k = 0; k < blockActivationCommands.Length; k++)
		{
			if (blockActivationCommands[k].enabled)
			{
				// Slot buttonCount holds command k, so disabled commands leave no gap while the
				// button's CommandIndex still refers to the position in the original array.
				this.createRadialButton(k, buttonCount, blockActivationCommands[k].icon, enabledCount);
				buttonCount++;
			}
			else
			{
				this.itemIsActive[buttonCount] = false;
			}
			// Commands beyond the number of slots are dropped.
			if (buttonCount == this.menuItem.Count)
			{
				break;
			}
		}
		// With nothing enabled, the window closes at once.
		if (buttonCount == 0)
		{
			this.currentWorld.GetGameManager().GetWindowManager().Close(GUIWindowRadialMenu.ID);
		}
		// Hides slots left over from a previous, longer command list.
		for (int l = buttonCount; l < this.menuItem.Count; l++)
		{
			this.menuItem[l].gameObject.SetActive(false);
		}
		this.isClosing = false;
		this.isEntity = false;
	}

	// Token: 0x06005A76 RID: 23158 RVA: 0x00235438 File Offset: 0x00233638
	public void SetCurrentEntityData(WorldBase _world, Entity _entity, TileEntity _te, EntityAlive _entityFocusing)
	{
		// Unlike the block version there is no early return, so every call rebuilds the buttons.
		this.currentWorld = _world;
		this.backgroundHighlight.gameObject.SetActive(false);
		// The tile entity's world position is what the entity's commands receive as the block
		// position.
		this.currentBlockPos = _te.ToWorldPos();
		this.currentEntityFocusing = _entityFocusing;
		this.currentEntity = _entity;
		for (int i = 0; i < this.itemIsActive.Length; i++)
		{
			this.itemIsActive[i] = false;
		}
		EntityActivationCommand[] activationCommands = _entity.GetActivationCommands(this.currentBlockPos, _entityFocusing);
		this.CommandIndex = 0;
		int buttonCount = 0;
		int enabledCount = 0;
		for (int j = 0; j < activationCommands.Length; j++)
		{
			if (activationCommands[j].enabled)
			{
				enabledCount++;
			}
		}
		for (int k = 0; k < activationCommands.Length; k++)
		{
			if (activationCommands[k].enabled)
			{
				this.createRadialButton(k, buttonCount, activationCommands[k].icon, enabledCount);
				buttonCount++;
			}
			if (buttonCount == this.menuItem.Count)
			{
				break;
			}
		}
		if (buttonCount == 0)
		{
			this.currentWorld.GetGameManager().GetWindowManager().Close(GUIWindowRadialMenu.ID);
		}
		for (int l = buttonCount; l < this.menuItem.Count; l++)
		{
			this.menuItem[l].gameObject.SetActive(false);
		}
		this.isClosing = false;
		this.isEntity = true;
	}

	// Token: 0x06005A77 RID: 23159 RVA: 0x002355A4 File Offset: 0x002337A4
	protected void createRadialButton(int _idx, int _menuItemIndex, string _icon, int _listLength)
	{
		this.itemIsActive[_menuItemIndex] = true;
		this.menuItem[_menuItemIndex].GetComponent<NGuiRadialButton>().CommandIndex = _idx;
		this.menuItem[_menuItemIndex].FindChild("Drawing").GetComponent<UISprite>().spriteName = string.Format("Radial_{0}", _icon);
		// The radius is n * 12.5, plus 50 when there is more than one item, and then negated; slot
		// i sits at angle -π/2 - 2πi/n. Because the radius is negative, slot 0 points straight up
		// and later slots run clockwise. For 4 items the radius is 100, giving slots at (0, 100),
		// (100, 0), (0, -100) and (-100, 0); a single item sits at (0, 12.5).
		int radiusPadding = (_listLength <= 1) ? 0 : 50;
		float x = ((float)(-_listLength) * 12.5f - (float)radiusPadding) * Mathf.Cos(-1.5707964f - 2f * (1f / (float)_listLength) * (float)_menuItemIndex * Mathf.PI);
		float y = ((float)(-_listLength) * 12.5f - (float)radiusPadding) * Mathf.Sin(-1.5707964f - 2f * (1f / (float)_listLength) * (float)_menuItemIndex * Mathf.PI);
		this.menuItem[_menuItemIndex].localPosition = new Vector3(x, y, 0f);
		// The first slot is the initial selection, so the highlight moves onto it and its command
		// is chosen.
		if (_menuItemIndex == 0)
		{
			this.backgroundHighlight.transform.localPosition = this.menuItem[_menuItemIndex].localPosition;
			this.CommandIndex = _idx;
		}
	}

	// Token: 0x06005A78 RID: 23160 RVA: 0x002356F4 File Offset: 0x002338F4
	protected void OnRadialMenuHover(object[] _data)
	{
		// _data comes from NGuiRadialButton and holds the button's transform and its command
		// index.
		Transform hoveredItem = (Transform)_data[0];
		this.CommandIndex = (int)_data[1];
		// The highlight follows the hovered button, shifted by -1 on z.
		this.backgroundHighlight.transform.localPosition = hoveredItem.localPosition + new Vector3(0f, 0f, -1f);
	}
}
