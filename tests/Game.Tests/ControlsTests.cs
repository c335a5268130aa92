using InControl;
using UnityEngine;
using Xunit;

/// <summary>
/// The hosted player's controls, driven by keys of the test's own as a pressed key drives them (no
/// key is pressed here): activating what it looks at or rides through the radial menu, driving a
/// car it rides, and using the held item.
/// </summary>
public class ControlsTests
{
	internal class TestKey : KeyBindingSource
	{
		public bool bDown;

		public override bool GetState(InputDevice _inputDevice)
		{
			return bDown;
		}
	}

	internal static TestKey key(PlayerAction _action)
	{
		TestKey key = new TestKey();
		_action.AddBinding(key);
		return key;
	}

	// Down for a frame, then up for the frames the radial menu takes to run its command.
	internal static void press(TestKey _key)
	{
		_key.bDown = true;
		TestGame.Frames(1);
		_key.bDown = false;
		TestGame.Frames(3);
	}

	// _block at the player's eyes _distance ahead of it, on a wooden block so that it stands on the
	// ground (a block in the air falls); returns where it is.
	internal static Vector3i place(EntityPlayerLocal _player, float _distance, string _block)
	{
		Vector3i pos = World.worldToBlockPos(_player.getHeadPosition() + _player.GetLookVector() * _distance);
		_player.world.SetBlockRPC(pos + Vector3i.down, Block.GetBlockValue("woodBlock"));
		_player.world.SetBlockRPC(pos, Block.GetBlockValue(_block));
		return pos;
	}

	internal static void remove(EntityPlayerLocal _player, Vector3i _pos)
	{
		_player.world.SetBlockRPC(_pos, BlockValue.Air);
		_player.world.SetBlockRPC(_pos + Vector3i.down, BlockValue.Air);
	}

	[Fact]
	public void ActivateOnTheChestLookedAtOpensItsLootWindow()
	{
		EntityPlayerLocal player = TestGame.Client();
		Vector3i pos = place(player, 2f, "cntStorageChest");
		press(key(player.playerInput.Activate));
		GUIWindowManager windows = GameManager.Instance.windowManager;
		bool open = windows.IsWindowOpen(GUIWindowChest.ID);
		windows.Close(GUIWindowChest.ID);
		remove(player, pos);
		Assert.True(open);
		Assert.False(windows.IsWindowOpen(GUIWindowRadialMenu.ID));
	}

	[Fact]
	public void ActivatedCarIsRiddenForwardByForwardAndLeftOnActivatingAgain()
	{
		EntityPlayerLocal player = TestGame.Client();
		TestGame.ClearCreatures();
		Vector3 look = player.GetLookVector();
		Vector3 pos = player.position + new Vector3(look.x, 0f, look.z).normalized * 3f;
		Entity car = EntityFactory.CreateEntity(EntityClass.FromString("car"), pos, new Vector3(0f, player.rotation.y, 0f));
		player.world.SpawnEntityInWorld(car);
		TestKey activate = key(player.playerInput.Activate);
		press(activate);
		Assert.Same(car, player.AttachedToEntity);
		Vector3 start = car.position;
		TestKey forward = key(player.playerInput.Forward);
		forward.bDown = true;
		TestGame.Frames(20);
		forward.bDown = false;
		press(activate);
		TestGame.ClearCreatures();
		Assert.True(Vector3.Dot(car.position - start, Quaternion.Euler(0f, car.rotation.y, 0f) * Vector3.forward) > 1f);
		Assert.Null(player.AttachedToEntity);
	}

	[Fact]
	public void PrimaryWithAnAxeDamagesTheBlockInItsRange()
	{
		EntityPlayerLocal player = TestGame.Client();
		Vector3i pos = place(player, 1.5f, "woodBlock");
		player.inventory.SetItem(0, new ItemStack(new ItemValue(ItemClass.GetItem("meleeToolStoneAxe").type, true), 1));
		player.inventory.SetHoldingItemIdx(0);
		// A hit the player took in an earlier test holds its attacks back for 10 ticks.
		TestGame.Frames(10);
		press(key(player.playerInput.Primary));
		ItemActionAttack.AttackHitInfo hit = ((ItemActionAttackData)player.inventory.holdingItemData.actionData[0]).attackDetails;
		player.inventory.SetItem(0, ItemStack.Empty.Clone());
		remove(player, pos);
		Assert.Equal(pos, hit.blockPos);
		Assert.True(hit.blockDamage > 0f);
	}
}
