/*
 * Terrain tool that paints the block held in inventory slot 7 onto the terrain around the aimed-at
 * block while the left button is held. ExecuteAttackAction or ExecuteUseAction arms it. CheckKeys
 * then reads the paint block, records the aim on the parent window, throttles edits to one per 0.1
 * seconds, and sends the changes from BlockTools.PaintTerrain through SetBlocksRPC. Releasing both
 * buttons disarms it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockToolTerrainPaint : IBlockTool
{
    private NguiWdwTerrainEditor parentWindow;
    private ItemInventoryData lastData;
    private BlockTools.Brush brush;
    private bool bMouseDown = false;
	/// <summary>
	/// Starts as air and is replaced from the inventory on each CheckKeys call that passes the null
	/// checks.
	/// </summary>
	private BlockValue blockValue;
    // Keeps list of changes to be applied to world
    private List<BlockChangeInfo> lstTerrainChanges = new List<BlockChangeInfo>();

    public BlockToolTerrainPaint(BlockTools.Brush _brush, NguiWdwTerrainEditor _parentWindow)
    {
        brush = _brush;
        parentWindow = _parentWindow;
        bMouseDown = false;
		blockValue = BlockValue.Air;
    }
    
    public void CheckSpecialKeys(UnityEngine.Event ev, PlayerActionsLocal _playerAction)
    {
    }
	
    public void CheckKeys(ItemInventoryData _data, WorldRayHitInfo _hitInfo, PlayerActionsLocal _playerAction)
    {
		if(_data == null || _data.actionData == null || _data.actionData[0] == null)
			return;

		// The primary player's slot 7 is read on every call, so changing that slot changes the
		// paint in the middle of a stroke.
		ItemStack itemStack = GameManager.Instance.World.GetPrimaryPlayer().inventory.GetItem(7);
		blockValue = itemStack.itemValue.ToBlockValue();
		
        parentWindow.lastPosition = new Vector3i(_hitInfo.hit.pos);
        parentWindow.lastDirection = _hitInfo.ray.direction;
		
        if (Input.GetMouseButton(0) && bMouseDown)
        {
			// Same 0.1 second throttle as the adjust tool; the time is stored even when the hit
			// check below then returns.
			if((Time.time - _data.actionData[0].lastUseTime) < 0.1f)
				return;

			_data.actionData[0].lastUseTime = Time.time;
			
            if (!_data.hitInfo.bHitValid || !_data.hitInfo.tag.StartsWith("E_BP_"))
            {
                return;
            }

            // Cleared so only this edit's changes are sent.
            lstTerrainChanges.Clear();
            // Paints at the hit block itself, with no direction offset.
            BlockTools.PaintTerrain(_data.world, _data.hitInfo.hit.clrIdx, _data.hitInfo.hit.blockPos, brush, lstTerrainChanges, blockValue);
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
	
    public virtual bool ExecuteAttackAction(ItemInventoryData _data, bool _bReleased, PlayerActionsLocal _playerAction)
    {
        this.bMouseDown = true;
		this.lastData = _data;
		
		return true;
    }
	
    public bool ExecuteUseAction(ItemInventoryData _data, bool _bReleased, PlayerActionsLocal _playerAction)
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
        return "Paint";
    }
}
