using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using Xunit;

/// <summary>
/// The hosted player's controls, driven by keys of the test's own as a pressed key drives them (no
/// key is pressed here): activating what it looks at or rides through the radial menu (a chest, a
/// vending machine's trader window), driving a car it rides, and using the held item.
/// </summary>
public class ControlsTests
{
	private class TestKey : KeyBindingSource
	{
		public bool bDown;

		public override bool GetState(InputDevice _inputDevice)
		{
			return bDown;
		}
	}

	private static TestKey key(PlayerAction _action)
	{
		TestKey key = new TestKey();
		_action.AddBinding(key);
		return key;
	}

	// Down for a frame, then up for the frames the radial menu takes to run its command.
	private static void press(TestKey _key)
	{
		_key.bDown = true;
		TestGame.Frames(1);
		_key.bDown = false;
		TestGame.Frames(3);
	}

	// _block at the player's eyes _distance ahead of it, on a wooden block so that it stands on the
	// ground (a block in the air falls); returns where it is.
	private static Vector3i place(EntityPlayerLocal _player, float _distance, string _block)
	{
		Vector3i pos = World.worldToBlockPos(_player.getHeadPosition() + _player.GetLookVector() * _distance);
		_player.world.SetBlockRPC(pos + Vector3i.down, Block.GetBlockValue("woodBlock"));
		_player.world.SetBlockRPC(pos, Block.GetBlockValue(_block));
		return pos;
	}

	// Activate pressed on _block set 2 ahead of the player; returns where it is.
	internal static Vector3i activate(EntityPlayerLocal _player, string _block)
	{
		Vector3i pos = place(_player, 2f, _block);
		press(key(_player.playerInput.Activate));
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
		Vector3i pos = activate(player, "cntStorageChest");
		GUIWindowManager windows = GameManager.Instance.windowManager;
		bool open = windows.IsWindowOpen(GUIWindowChest.ID);
		windows.Close(GUIWindowChest.ID);
		remove(player, pos);
		Assert.True(open);
		Assert.False(windows.IsWindowOpen(GUIWindowRadialMenu.ID));
	}

	// The radial menu's highlight moves onto the button hovered.
	[Fact]
	public void HoveringARadialMenuButtonMovesTheHighlightOntoIt()
	{
		TestGame.Client();
		Transform menu = NGUIWindowManager.Instance.Open(EnumNGUIWindow.RadialMenu);
		Transform item = menu.Find("Item1");
		item.localPosition = new Vector3(10f, 20f, 0f);
		item.gameObject.SetActive(true);
		UICamera.Notify(item.gameObject, "OnHover", true);
		Vector3 highlight = menu.Find("Highlight").localPosition;
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.RadialMenu);
		Assert.Equal(new Vector3(10f, 20f, -1f), highlight);
	}

	// A chest that another player locked with a password offers this player its keypad.
	[Fact]
	public void ALockedChestWithAPasswordOffersItsKeypadToAnotherPlayer()
	{
		EntityPlayerLocal player = TestGame.Client();
		Vector3i pos = place(player, 2f, "cntStorageChest");
		TileEntitySecure chest = (TileEntitySecure)player.world.GetTileEntity(0, pos);
		chest.SetOwner("Other");
		chest.CheckPassword("1234", "Other", out bool _);
		chest.SetLocked(true);
		BlockValue block = player.world.GetBlock(pos);
		bool keypad = Block.list[block.type].GetBlockActivationCommands(player.world, block, 0, pos, player)[3].enabled;
		remove(player, pos);
		Assert.True(keypad);
	}

	// The stock is listed at its buy prices; the entry clicked shows the price of one in the item info window.
	[Fact]
	public void ActivateOnTheVendingMachineOpensTheTraderWindowListingItsStockWithPrices()
	{
		EntityPlayerLocal player = TestGame.Client();
		Vector3i pos = activate(player, "cntVendingMachine");
		GUIWindowManager windows = GameManager.Instance.windowManager;
		bool open = windows.IsWindowOpen("trader");
		List<ItemStack> stock = ((TileEntityVendingMachine)player.world.GetTileEntity(0, pos)).TraderData.PrimaryInventory;
		XUiC_TraderItemEntry[] entries = XUi.Instance.GetChildByType<XUiC_TraderItemList>().GetChildrenByType<XUiC_TraderItemEntry>();
		UICamera.Notify(entries[0].ViewComponent.UiTransform.gameObject, "OnClick", null);
		string infoPrice = ((XUiV_Label)XUi.Instance.GetWindow("windowItemInfo").Controller.GetChildById("ingredientList").ViewComponent).Text;
		string[] prices = Array.ConvertAll(entries, _e => ((XUiV_Label)_e.GetChildById("price").ViewComponent).Text);
		windows.Close("trader");
		remove(player, pos);
		Assert.True(open);
		for (int i = 0; i < Math.Min(stock.Count, entries.Length); i++)
		{
			Assert.Same(stock[i], entries[i].Item);
			Assert.Equal(Mathf.CeilToInt(ItemClass.GetForId(stock[i].itemValue.type).EconomicValue * stock[i].count).ToString(), prices[i]);
		}
		Assert.Equal(Mathf.CeilToInt(ItemClass.GetForId(stock[0].itemValue.type).EconomicValue).ToString(), infoPrice);
	}

	// Closed, the machine goes to the next player that opens it: the host then finds it in use.
	[Fact]
	public void AVendingMachineClosedByThePlayerGoesToTheNextOneThatOpensIt()
	{
		EntityPlayerLocal player = TestGame.Client();
		GameManager gameManager = GameManager.Instance;
		Vector3i pos = activate(player, "cntVendingMachine");
		gameManager.windowManager.Close("trader");
		gameManager.TELockServer(0, pos, -1, TestGame.SpawnPlayer("Buyer", null, gameManager).entityId);
		press(key(player.playerInput.Activate));
		bool open = gameManager.windowManager.IsWindowOpen("trader");
		remove(player, pos);
		Assert.False(open);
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
