using UnityEngine;
using Xunit;

/// <summary>
/// The campfire and the forge, activated by the hosted player through the radial menu (the
/// controls tests' key): their windows open bound to their tile entities, and the campfire cooks
/// what is dragged into its grids.
/// </summary>
public class WorkstationTests
{
	[Fact]
	public void ActivatingACampfireOpensItsWindowBoundToItsTileEntity()
	{
		EntityPlayerLocal player = TestGame.Client();
		Vector3i pos = ControlsTests.activate(player, "campfire");
		TileEntityCampfire campfire = (TileEntityCampfire)player.world.GetTileEntity(0, pos);
		GUIWindowManager windows = GameManager.Instance.windowManager;
		bool open = windows.IsWindowOpen(GUIWindowCampfire.ID);
		int bound = campfire.listeners.Count;
		windows.Close(GUIWindowCampfire.ID);
		ControlsTests.remove(player, pos);
		Assert.True(open);
		Assert.Equal(4, bound);
		Assert.Empty(campfire.listeners);
	}

	[Fact]
	public void CampfireCooksTheInputWithItsUtensilOverTheFuel()
	{
		EntityPlayerLocal player = TestGame.Client();
		Vector3i pos = ControlsTests.activate(player, "campfire");
		TileEntityCampfire campfire = (TileEntityCampfire)player.world.GetTileEntity(0, pos);
		drag("cookingPot", "Slot3Grid");
		drag("drinkJarRiverWater", "Slot2Grid");
		drag("resourceWood", "Slot1Grid");
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Campfire);
		window.Find("Cook").gameObject.SendMessage("OnClick");
		// The recipe takes 10 seconds.
		TestGame.Frames(220);
		ItemStack output = window.Find("Slot4Grid").GetComponent<NGuiInvGrid>().GetItemStack()[0].Clone();
		GameManager.Instance.windowManager.Close(GUIWindowCampfire.ID);
		ControlsTests.remove(player, pos);
		Assert.Equal("drinkJarBoiledWater", ItemClass.GetForId(output.itemValue.type).Name);
		Assert.Equal(1, output.count);
		Assert.True(campfire.IsInputEmpty());
		Assert.True(campfire.GetFuel()[0].IsEmpty());
	}

	[Fact]
	public void ActivatingAForgeOpensItsWindow()
	{
		EntityPlayerLocal player = TestGame.Client();
		Vector3i pos = ControlsTests.activate(player, "forge");
		GUIWindowManager windows = GameManager.Instance.windowManager;
		bool open = windows.IsWindowOpen(GUIWindowForge.ID);
		windows.Close(GUIWindowForge.ID);
		ControlsTests.remove(player, pos);
		Assert.True(open);
	}

	// One _item from the bag dropped on the first slot of the campfire's _grid, as the player drags
	// it there.
	private static void drag(string _item, string _grid)
	{
		NGuiInvGrid bag = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Bag).Find("BagGrid").GetComponent<NGuiInvGrid>();
		bag.SetItemInSlot(0, new ItemStack(ItemClass.GetItem(_item), 1));
		NGuiDragAndDropContainer.GetDragAndDropItem(bag.transform.Find("Grid").GetChild(0)).gameObject.SendMessage("OnPress", true);
		NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Campfire).Find(_grid + "/Grid").GetChild(0).gameObject.SendMessage("OnClick");
		TestGame.Frames(1);
	}
}
