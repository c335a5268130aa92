/*
 * Terrain tool that adds terrain while the left button is held and removes it while the right is
 * held. ExecuteAttackAction or ExecuteUseAction only arms it; the editing happens in CheckKeys.
 * That method records the aim on the parent window, throttles edits, builds a fresh change list
 * through BlockTools and sends it with SetBlocksRPC. Once both buttons are up, CheckKeys disarms
 * the tool, so a new attack or use action is needed before editing resumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockToolTerrainAdjust : IBlockTool
{
    private NguiWdwTerrainEditor parentWindow;
    private ItemInventoryData lastData;
    private BlockTools.Brush brush;
    /// <summary>
    /// Edits happen only while this is set; CheckKeys clears it once neither button is held.
    /// </summary>
    private bool bMouseDown = false;
    // Keeps list of changes to be applied to world
    private List<BlockChangeInfo> lstTerrainChanges = new List<BlockChangeInfo>();

    public BlockToolTerrainAdjust(BlockTools.Brush _brush, NguiWdwTerrainEditor _parentWindow)
    {
        brush = _brush;
        parentWindow = _parentWindow;
        bMouseDown = false;
    }
    
    public void CheckSpecialKeys(UnityEngine.Event ev, PlayerActionsLocal playerActions)
    {
    }
    public void CheckKeys(ItemInventoryData _data, WorldRayHitInfo _hitInfo, PlayerActionsLocal playerActions)
    {
		// Returns before anything else, because the throttle below reads actionData[0].
		if(_data == null || _data.actionData == null || _data.actionData[0] == null)
			return;
		
        // Written on every call, even when no edit follows; placement reads the direction back
        // from the window.
        parentWindow.lastPosition = new Vector3i(_hitInfo.hit.pos);
        parentWindow.lastDirection = _hitInfo.ray.direction;
		
        if (Input.GetMouseButton(0) && bMouseDown)
        {
			// At most one edit per 0.1 seconds: with the last use at 5.00, a call at 5.06 returns
			// and one at 5.10 proceeds. The time is stored before the hit check, so an invalid hit
			// still uses up the slot.
			if((Time.time - _data.actionData[0].lastUseTime) < 0.1f)
				return;

			_data.actionData[0].lastUseTime = Time.time;
			
            if (!_data.hitInfo.bHitValid || !_data.hitInfo.tag.StartsWith("E_BP_"))
            {
                return;
            }

            // The list is reused between edits; clearing it makes sure only this edit's changes
            // are sent.
            lstTerrainChanges.Clear();
            // Places at the hit block moved two units along the view direction; a direction of
            // (0,0,1) gives an offset built from (0,0,2).
            BlockTools.PlaceTerrain(_data.world, _data.hitInfo.hit.clrIdx, _data.hitInfo.hit.blockPos + new Vector3i(parentWindow.lastDirection.x * 2, parentWindow.lastDirection.y * 2, parentWindow.lastDirection.z * 2), brush, lstTerrainChanges);
            _data.world.SetBlocksRPC(lstTerrainChanges);
        }
        else if (Input.GetMouseButton(1) && bMouseDown)
        {
			if((Time.time - _data.actionData[0].lastUseTime) < 0.1f)
				return;

			_data.actionData[0].lastUseTime = Time.time;

            if (!_data.hitInfo.bHitValid || !_data.hitInfo.tag.StartsWith("E_BP_"))
            {
                return;
            }

            lstTerrainChanges.Clear();
			
            // Removal works on the hit block itself, with no direction offset.
            BlockTools.RemoveTerrain(_data.world, _data.hitInfo.hit.clrIdx, _data.hitInfo.hit.blockPos, brush, lstTerrainChanges);
            _data.world.SetBlocksRPC(lstTerrainChanges);
        }
        else if (!Input.GetMouseButton(0))
        {
            if (!Input.GetMouseButton(1) && bMouseDown)
            {
                bMouseDown = false;
            }
        }
    }

    public bool ConsumeScrollWheel(ItemInventoryData _data, float _scrollWheelInput)
    {
        return false;
    }

    public string GetDebugOutput()
    {
        return string.Empty;
    }

    /// <summary>
    /// Attack and use arm the tool the same way and remember the inventory data.
    /// </summary>
    public virtual bool ExecuteAttackAction(ItemInventoryData _data, bool _bReleased, PlayerActionsLocal playerActions)
    {
        this.bMouseDown = true;
		this.lastData = _data;
		
		return true;
    }
	
    public bool ExecuteUseAction(ItemInventoryData _data, bool _bReleased, PlayerActionsLocal playerActions)
    {
        this.bMouseDown = true;
		this.lastData = _data;

		return true;
    }
	
    /// <summary>
    /// Returns one density per point, in the same order, read at each point's coordinates.
    /// </summary>
    private sbyte[] GetDensitiesFromWorld(WorldBase _world, Vector3i _clrIdx, Vector3i[] _points)
    {
        sbyte[] densities = new sbyte[_points.Length];
        for (int i = 0; i < densities.Length; i++)
        {
            densities[i] = _world.GetDensity(0, _points[i].x, _points[i].y, _points[i].z);
        }
        return densities;
    }

    public override string ToString()
    {
        return "Adjust";
    }
}
