/*
 * The editor's box selection: attacking sets its start, using sets its end at the block looked
 * at; the clipboard holds blocks copied from the selection.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Selection state lives in the public fields, which other editor code can read. A selection is a
/// box from SelectionStart to SelectionEnd, in world coordinates of the cluster SelectionClrIdx.
/// </summary>
public class BlockToolSelection : IBlockTool
{
	public bool SelectionActive;

	public int SelectionClrIdx;

	public Vector3i SelectionStart;

	public Vector3i SelectionEnd;

	public Prefab clipboard = new Prefab();

	/// <summary>
	/// Set on every CheckKeys call. The attack and use actions act on the hit from the latest
	/// CheckKeys, so CheckKeys has to run before them.
	/// </summary>
	private WorldRayHitInfo lastHitInfo;

	/// <summary>
	/// Keeps the start and makes the selection the given size.
	/// </summary>
	public void SelectionSizeSet(Vector3i _size)
	{
		// For example, start (10,5,10) and size (3,2,1) give end (12,6,10): the box counts both
		// ends.
		this.SelectionEnd = this.SelectionStart + _size - Vector3i.one;
		this.SelectionActive = true;
	}

	public List<NGuiAction> GetActions()
	{
		return new List<NGuiAction>
		{
			new NGuiAction("Clear selection", null, true).SetClickActionDelegate(delegate
			{
				this.SelectionActive = false;
			})
		};
	}

	public void CheckSpecialKeys(Event _ev, PlayerActionsLocal _playerActions)
	{
	}

	public void CheckKeys(ItemInventoryData _data, WorldRayHitInfo _hitInfo, PlayerActionsLocal _playerActions)
	{
		this.lastHitInfo = _hitInfo;
	}

	public bool ConsumeScrollWheel(ItemInventoryData _data, float _scrollWheelInput)
	{
		return false;
	}

	public string GetDebugOutput()
	{
		return this.SelectionActive ? ("Selection " + this.SelectionStart + " to " + this.SelectionEnd) : string.Empty;
	}

	/// <summary>
	/// Fires only on release and only with a valid hit. It makes a one-block selection at the hit,
	/// so a later use sets the far corner.
	/// </summary>
	public bool ExecuteAttackAction(ItemInventoryData _data, bool _bReleased, PlayerActionsLocal _playerActions)
	{
		if (!_bReleased || this.lastHitInfo == null || !this.lastHitInfo.bHitValid)
		{
			return false;
		}
		this.SelectionClrIdx = this.lastHitInfo.hit.clrIdx;
		this.SelectionStart = this.lastHitInfo.hit.blockPos;
		this.SelectionEnd = this.SelectionStart;
		this.SelectionActive = true;
		return true;
	}

	public bool ExecuteUseAction(ItemInventoryData _data, bool _bReleased, PlayerActionsLocal _playerActions)
	{
		// Needs an active selection, so a use before any attack does nothing and returns false.
		if (!_bReleased || !this.SelectionActive || this.lastHitInfo == null || !this.lastHitInfo.bHitValid)
		{
			return false;
		}
		this.SelectionEnd = this.lastHitInfo.hit.blockPos;
		return true;
	}
}
