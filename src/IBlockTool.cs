/*
 * An editing tool the player holds in the editor: it reads keys and mouse buttons against the
 * block the player looks at and changes the world.
 */
using UnityEngine;

public interface IBlockTool
{
	void CheckSpecialKeys(Event _ev, PlayerActionsLocal _playerActions);

	void CheckKeys(ItemInventoryData _data, WorldRayHitInfo _hitInfo, PlayerActionsLocal _playerActions);

	bool ConsumeScrollWheel(ItemInventoryData _data, float _scrollWheelInput);

	string GetDebugOutput();

	bool ExecuteAttackAction(ItemInventoryData _data, bool _bReleased, PlayerActionsLocal _playerActions);

	bool ExecuteUseAction(ItemInventoryData _data, bool _bReleased, PlayerActionsLocal _playerActions);
}
