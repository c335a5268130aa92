/*
 * Drives the client's menu windows from TestGame.Menu by finding widgets along paths under each
 * window and sending them NGUI messages, then checks which windows are open, what labels show, and
 * what the game saved, started or connected to. Every step runs through the helpers at the end:
 * window looks up a window's transform, click sends OnClick to a child and runs two frames, and
 * type sets a UIInput's value and runs one frame. The chest tests share openChest, which places a
 * stocked chest beside the client's player and opens it.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The client's menu windows, opened from the title menu as after a sign-in, their buttons
/// clicked as NGUI clicks them (the OnClick message).
/// </summary>
public class MenuWindowTests
{
	[Fact]
	public void NewGameShowsTheModesOptionsAndItsStartHostsTheNamedGame()
	{
		GUIWindowManager windows = TestGame.Menu();
		// A saved profile lets New Game go straight to the NewGame window; without one the title
		// menu opens the player options first, as the profile test below shows.
		new ProfileSDF().SaveProfile("Tester", Color.white, Color.white, Color.white, string.Empty, string.Empty, null, true, string.Empty);
		click(EnumNGUIWindow.TitleMenu, "BTN_NewGame");
		Transform panel = window(EnumNGUIWindow.NewGame).Find("Primary_Panel/pnl_Game_Options");
		// The game options panel should hold three option rows.
		Assert.Equal(3, panel.Find("Options/GameOptionPanel").childCount);
		type(panel.Find("GameNameOption/Input/Field"), "NewGameTest");
		// After the typed name, clicking the name row should show the Multiplayer panel.
		panel.Find("GameNameOption").gameObject.SendMessage("OnClick");
		Assert.True(window(EnumNGUIWindow.NewGame).Find("Primary_Panel/Multiplayer").gameObject.activeSelf);
		// Start should close NewGame, start the game and write serverconfig.xml into a save folder
		// named after the typed game name.
		click(EnumNGUIWindow.NewGame, "btn_Start");
		Assert.False(windows.IsWindowOpen(EnumNGUIWindow.NewGame.ToString()));
		Assert.True(GameManager.Instance.gameStateManager.IsGameStarted());
		Assert.EndsWith("/NewGameTest", GameUtils.GetSaveGameDir());
		Assert.True(File.Exists(GameUtils.GetSaveGameDir() + "/serverconfig.xml"));
	}

	[Fact]
	public void ContinueGameListsTheSavedGamesAndHostsTheOneClicked()
	{
		TestGame.Menu();
		new ProfileSDF().SaveProfile("Tester", Color.white, Color.white, Color.white, string.Empty, string.Empty, null, true, string.Empty);
		// Each save is made by setting the game name, opening NewGame directly and starting it,
		// then going back to the menu before the next one.
		foreach (string name in new string[] { "SavedOne", "SavedTwo" })
		{
			GamePrefs.Set(EnumGamePrefs.GameName, name);
			GameManager.Instance.windowManager.Open(EnumNGUIWindow.NewGame.ToString(), true, false, true);
			click(EnumNGUIWindow.NewGame, "btn_Start");
			TestGame.Menu();
		}
		click(EnumNGUIWindow.TitleMenu, "BTN_ContinueGame");
		Transform saves = window(EnumNGUIWindow.ContinueGame).Find("OptionPanel/SaveGames/SaveGameList");
		Transform one = null;
		// Scans the listed saves for the row labelled SavedOne; the not-null check stops the test
		// before a click on a missing row.
		foreach (Transform row in saves)
		{
			if (row.Find("GameName").GetComponent<UILabel>().text == "SavedOne")
			{
				one = row;
			}
		}
		Assert.NotNull(one);
		// Clicking the row selects that save, so Host should start it and use its folder.
		one.gameObject.SendMessage("OnClick");
		click(EnumNGUIWindow.ContinueGame, "ButtonHost");
		Assert.True(GameManager.Instance.gameStateManager.IsGameStarted());
		Assert.EndsWith("/SavedOne", GameUtils.GetSaveGameDir());
	}

	[Fact]
	public void TitleMenuAsksForAProfileFirstAndGoesOnToTheNewGameOnceOneIsMade()
	{
		GUIWindowManager windows = TestGame.Menu();
		// With the profiles file deleted there is no profile, so New Game should open the player
		// options instead of NewGame.
		File.Delete(Application.persistentDataPath + "/Profiles.sdf");
		click(EnumNGUIWindow.TitleMenu, "BTN_NewGame");
		Assert.True(windows.IsWindowOpen(EnumNGUIWindow.OptionsPlayer.ToString()));
		click(EnumNGUIWindow.OptionsPlayer, "buttonCreateProfile");
		type(window(EnumNGUIWindow.ProfileCreator).Find("CharacterCreation/InputName"), "Maker");
		// Saving the new profile should make Maker the selected one, after which leaving the
		// options goes on to NewGame.
		click(EnumNGUIWindow.ProfileCreator, "CharacterCreation/buttonSave");
		Assert.Equal("Maker", new ProfileSDF().GetSelectedProfile());
		click(EnumNGUIWindow.OptionsPlayer, "buttonReturn_mainMenu");
		Assert.True(windows.IsWindowOpen(EnumNGUIWindow.NewGame.ToString()));
	}

	[Fact]
	public void CreateWorldLeadsToTheSavedGames()
	{
		GUIWindowManager windows = TestGame.Menu();
		// Create World should hand on at once to the saved games, so its own window is already
		// closed.
		click(EnumNGUIWindow.TitleMenu, "BTN_CreateWorld");
		Assert.False(windows.IsWindowOpen(EnumNGUIWindow.CreateWorld.ToString()));
		Assert.True(windows.IsWindowOpen(EnumNGUIWindow.ContinueGame.ToString()));
	}

	[Fact]
	public void CreditsListTheCreditsFileAndGoBackToTheTitleMenu()
	{
		GUIWindowManager windows = TestGame.Menu();
		click(EnumNGUIWindow.TitleMenu, "BTN_Credits");
		Transform table = window(EnumNGUIWindow.Credits).Find("Table");
		// The table's rows come from the credits file: the checks expect headings at children 0
		// and 2 and an entry's CenterText at child 3.
		Assert.Equal(new string[] { "Programming", "Thanks" }, new string[] { table.GetChild(0).GetComponent<UILabel>().text, table.GetChild(2).GetComponent<UILabel>().text });
		Assert.Equal("Everyone who played", table.GetChild(3).Find("CenterText").GetComponent<UILabel>().text);
		click(EnumNGUIWindow.Credits, "ButtonBack");
		Assert.True(windows.IsWindowOpen(EnumNGUIWindow.TitleMenu.ToString()));
	}

	[Fact]
	public void AccountWindowShowsWhySignInFailedAndARetryIsRefusedAgain()
	{
		GUIWindowManager windows = TestGame.Menu();
		windows.Open(EnumNGUIWindow.CheckingVersion.ToString(), true, false, true);
		// OK on the version check should lead to the sign-in window.
		click(EnumNGUIWindow.CheckingVersion, "ButtonOK");
		Assert.True(windows.IsWindowOpen(EnumNGUIWindow.AccountSteam.ToString()));
		UILabel result = window(EnumNGUIWindow.AccountSteam).Find("lbl_Result").GetComponent<UILabel>();
		// The result label is cleared first, so non-empty text after Retry shows the window wrote
		// a new reason while staying open.
		result.text = string.Empty;
		click(EnumNGUIWindow.AccountSteam, "btn_Retry");
		Assert.NotEqual(string.Empty, result.text);
		Assert.True(windows.IsWindowOpen(EnumNGUIWindow.AccountSteam.ToString()));
	}

	[Fact]
	public void ConnectToServerConnectsToTheAddressTyped()
	{
		GUIWindowManager windows = TestGame.Menu();
		windows.Open(EnumNGUIWindow.ConnectToServer.ToString(), true, false, true);
		TestGame.Frames(1);
		// One frame passes before typing; the address and a port from FreePort are typed into the
		// two fields.
		int port = TestGame.FreePort();
		type(window(EnumNGUIWindow.ConnectToServer).Find("InputServerIP"), "127.0.0.1");
		type(window(EnumNGUIWindow.ConnectToServer).Find("InputServerPort"), port.ToString());
		click(EnumNGUIWindow.ConnectToServer, "Connect_Button");
		// The server info is taken before Disconnect ends the connection attempt, then compared as
		// IP and port.
		GameServerInfo server = ConnectionManager.Instance.LastGameServerInfo;
		ConnectionManager.Instance.Disconnect();
		Assert.False(windows.IsWindowOpen(EnumNGUIWindow.ConnectToServer.ToString()));
		Assert.Equal("127.0.0.1:" + port, server.GetValue(GameInfoString.IP) + ":" + server.GetValue(GameInfoInt.Port));
	}

	// The server password window asks for the password, and says so when one was refused.
	[Fact]
	public void ServerPasswordWindowShowsTheRefusedLabelOnlyAfterARefusedPassword()
	{
		GUIWindowManager windows = TestGame.Menu();
		windows.Open(EnumNGUIWindow.ServerPassword.ToString(), false, false, true);
		Transform wdw = window(EnumNGUIWindow.ServerPassword);
		// The first bool says whether a password was refused; label_de should show only for true.
		// The empty delegates are the callbacks the window is given.
		wdw.GetComponent<NGuiWdwServerPassword>().SetPasswordWindow(false, string.Empty, delegate { }, delegate { });
		bool refusedFirst = wdw.Find("label_de").gameObject.activeSelf;
		wdw.GetComponent<NGuiWdwServerPassword>().SetPasswordWindow(true, string.Empty, delegate { }, delegate { });
		bool refusedAfter = wdw.Find("label_de").gameObject.activeSelf;
		// Closed before the asserts, so a failing check still leaves the window shut for the tests
		// that follow.
		windows.Close(EnumNGUIWindow.ServerPassword.ToString());
		Assert.False(refusedFirst);
		Assert.True(refusedAfter);
	}

	[Fact]
	public void EveryWindowOpensByItsName()
	{
		GUIWindowManager windows = TestGame.Menu();
		foreach (EnumNGUIWindow name in System.Enum.GetValues(typeof(EnumNGUIWindow)))
		{
			// Creating a world hands on to the saved games at once; the vehicle window closes on the
			// vehicle it was opened for.
			if (name != EnumNGUIWindow.CreateWorld && name != EnumNGUIWindow.Vehicle)
			{
				// Each window must be open by name in the GUI window manager and showing in
				// NGUIWindowManager; the window name is the failure message.
				windows.Open(name.ToString(), false, true, true);
				Assert.True(windows.IsWindowOpen(name.ToString()) && NGUIWindowManager.Instance.IsShowing(name), name.ToString());
				windows.Close(name.ToString());
			}
		}
	}

	/// <summary>
	/// Back should keep the slider's 0.25, while Cancel should restore the 0.75 set before the
	/// window opened.
	/// </summary>
	[Theory]
	[InlineData("btn_Back", 0.25f)]
	[InlineData("btn_Cancel", 0.75f)]
	public void AudioOptionsKeepTheMovedSliderUnlessCancelled(string _button, float _kept)
	{
		GUIWindowManager windows = TestGame.Menu();
		GamePrefs.Set(EnumGamePrefs.OptionsMusicVolumeLevel, 0.75f);
		click(EnumNGUIWindow.TitleMenu, "BTN_Options");
		click(EnumNGUIWindow.OptionsSelect, "buttonSound_optionsMenu");
		window(EnumNGUIWindow.OptionsAudio).Find("pnl_Body/pnl_Settings/pnl_Volume/sld_Music").GetComponent<UISlider>().value = 0.25f;
		click(EnumNGUIWindow.OptionsAudio, "pnl_Bottom_Middle/" + _button);
		Assert.True(windows.IsWindowOpen(EnumNGUIWindow.OptionsSelect.ToString()));
		// The prefs file is expected to hold tab-separated name and value; the invariant culture
		// writes 0.25 with a point whatever the machine's locale.
		Assert.Contains("\tOptionsMusicVolumeLevel\t" + _kept.ToString(System.Globalization.CultureInfo.InvariantCulture), File.ReadAllText(Application.persistentDataPath + "/PlayerPrefs.txt"));
	}

	[Fact]
	public void ChestOpensItsGridBesideTheBagAndAnItemDraggedOverLeavesTheChest()
	{
		TileEntityLootContainer chest = openChest();
		Transform bag = window(EnumNGUIWindow.Bag).Find("BagGrid/Grid");
		// OnPress true picks up the first loot slot's item, and the click on bag slot 3 drops it
		// there.
		NGuiDragAndDropContainer.GetDragAndDropItem(window(EnumNGUIWindow.LootContainer).Find("LootGrid/Grid").GetChild(0)).gameObject.SendMessage("OnPress", true);
		bag.GetChild(3).gameObject.SendMessage("OnClick");
		GameManager.Instance.windowManager.Close(GUIWindowChest.ID);
		Assert.True(chest.items[0].IsEmpty());
		// After the chest closes its first slot should be empty and bag slot 3 should hold the
		// three cans.
		Assert.Equal(3, bag.parent.GetComponent<NGuiInvGrid>().GetItemStack()[3].count);
	}

	[Fact]
	public void ItemContextMenuListsTheStacksActionsAndItsDropPutsItInTheWorld()
	{
		TileEntityLootContainer chest = openChest();
		Transform slot = window(EnumNGUIWindow.LootContainer).Find("LootGrid/Grid").GetChild(0);
		// As the item's right-click release opens it.
		UIContextMenuManager.ShowItemContextMenu(NGuiDragAndDropContainer.GetDragAndDropItem(slot), slot.GetComponent<NGuiDragAndDropContainer>(), Vector3.zero);
		Transform entries = GameObject.Find("GUI/2D/Camera/ContextMenu").transform.GetChild(0).Find("ItemTable");
		Assert.Equal("xuiContextmenuEat", entries.GetChild(0).Find("Text_Right").GetComponent<UILabel>().text);
		int entities = GameManager.Instance.World.Entities.list.Count;
		// The drop entry acts on the press release (OnPress false); it should empty the chest slot
		// and add one entity to the world, the dropped item.
		entries.Find("NGUIContextMenuItemDrop_03").gameObject.SendMessage("OnPress", false);
		GameManager.Instance.windowManager.Close(GUIWindowChest.ID);
		Assert.False(UIContextMenuManager.IsContextMenuOpen());
		Assert.True(chest.items[0].IsEmpty());
		Assert.Equal(entities + 1, GameManager.Instance.World.Entities.list.Count);
	}

	// A chest beside the client's player, holding three cans, opened as the player opens it.
	private static TileEntityLootContainer openChest()
	{
		EntityPlayerLocal player = TestGame.Client();
		World world = player.world;
		// Places the chest two blocks east and fills its first slot before activating it, so the
		// opened grid shows the cans.
		Vector3i pos = World.worldToBlockPos(player.position) + new Vector3i(2, 0, 0);
		world.SetBlockRPC(pos, Block.GetBlockValue("cntStorageChest"));
		TileEntityLootContainer chest = (TileEntityLootContainer)world.GetTileEntity(0, pos);
		chest.UpdateSlot(0, new ItemStack(ItemClass.GetItem("canBeans"), 3));
		Block.GetBlockByName("cntStorageChest").OnBlockActivated(world, 0, pos, world.GetBlock(pos), player);
		// 100 frames let the activation open the chest and bag windows before the caller looks
		// them up.
		TestGame.Frames(100);
		return chest;
	}

	private static Transform window(EnumNGUIWindow _window)
	{
		// Returns the window's transform from NGUIWindowManager; the path lookups in the tests are
		// made under it.
		return NGUIWindowManager.Instance.GetWindow(_window);
	}

	private static void click(EnumNGUIWindow _window, string _button)
	{
		// Two frames after the click let the window changes it starts take effect before the next
		// step.
		window(_window).Find(_button).gameObject.SendMessage("OnClick");
		TestGame.Frames(2);
	}

	private static void type(Transform _field, string _text)
	{
		// Sets the field's text directly, then runs one frame.
		_field.GetComponent<UIInput>().value = _text;
		TestGame.Frames(1);
	}
}
