/*
 * Tests drive the XUi windows of a client game the way a player does, by sending click and hover
 * notifications to the views, then reading labels, sprites and the player's inventory back. The
 * constructor resets state shared between tests: it closes the windows that are not in-game
 * windows, empties the bag, the toolbelt and the carried stack, then runs a frame. Tests reach the
 * windows through selectorTab, which opens the backpack first. The helpers window, text, recipe
 * and craftButton look controllers up by id or type. Tests that change shared preferences or
 * quests put them back before they end.
 */
using System;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// The XUi windows of a client playing its own game: each window's job driven by clicks, as the
/// player drives it, on windows that the start loaded from windows.xml.
/// </summary>
public class XUiTests
{
	/// <summary>
	/// The local player whose bag, toolbelt, quests and stats the windows show.
	/// </summary>
	private readonly EntityPlayerLocal player;

	/// <summary>
	/// The game's window manager, used to open and close window groups by ID.
	/// </summary>
	private readonly GUIWindowManager windows;

	// The player starts each test with empty hands, bag and toolbelt, and only the in-game windows open.
	public XUiTests()
	{
		player = TestGame.Client();
		windows = GameManager.Instance.windowManager;
		foreach (XUiWindowGroup group in XUi.Instance.WindowGroups)
		{
			// Only groups that are showing and are not in-game windows are closed, so the HUD and
			// toolbelt stay up.
			if (!group.OpenInGame && group.isShowing)
			{
				windows.Close(group.ID);
			}
		}
		// A fresh empty array of the same length replaces the bag, keeping its slot count.
		player.bag.SetSlots(ItemStack.CreateArray(player.bag.GetSlots().Length));
		// Toolbelt slots 0 to 7 are cleared.
		for (int i = 0; i < 8; i++)
		{
			player.inventory.SetItem(i, ItemStack.Empty.Clone());
		}
		// Emptying the carried stack stops items left from a previous test's clicks from landing
		// in this test's slots.
		XUiC_DragAndDropWindow.CurrentStack = ItemStack.Empty.Clone();
		// One frame lets the open views refresh to the emptied inventory.
		TestGame.Frames(1);
	}

	[Fact]
	public void EveryWindowOfTheFileOpensByNameWithItsController()
	{
		XmlDocument doc = new XmlDocument();
		// The window definitions are read from the game's data folder, the same file the start
		// loaded.
		doc.Load(Application.dataPath + "/Config/windows.xml");
		foreach (XmlElement element in doc.DocumentElement.GetElementsByTagName("window"))
		{
			XUiV_Window window = XUi.Instance.GetWindow(element.GetAttribute("name"));
			string controller = element.GetAttribute("controller");
			// A window with no controller attribute gets the plain XUiController. Otherwise the
			// attribute is prefixed, so controller="Backpack" expects XUiC_Backpack.
			Assert.Equal(controller == string.Empty ? "XUiController" : "XUiC_" + controller, window.Controller.GetType().Name);
		}
		// The creative menu must be enabled, or its group would not open.
		GamePrefs.Set(EnumGamePrefs.CreativeMenuEnabled, true);
		// The trader group opens on the trader and tile entity that a vending machine hands it
		// (GameManager.TELockServer).
		XUiM_Trader.Trader = new TraderData(1);
		XUiM_Trader.TraderTileEntity = new TileEntityVendingMachine((Chunk)player.world.GetChunkFromWorldPos(player.GetBlockPosition()));
		// The quest tracker shows while the player tracks a quest.
		Quest quest = QuestClass.CreateQuest("quest_FirstSteps");
		player.QuestJournal.AddQuest(quest);
		foreach (XUiWindowGroup group in XUi.Instance.WindowGroups)
		{
			// Every group is opened, and the group and the GameObject of its first child must both
			// be active.
			windows.Open(group.ID, false, false, true);
			Assert.True(group.isShowing, group.ID);
			Assert.True(group.Controller.Children[0].ViewComponent.UiTransform.gameObject.activeSelf, group.ID);
		}
		// The preference, the trader window and the quest are undone, so later tests start without
		// them.
		GamePrefs.Set(EnumGamePrefs.CreativeMenuEnabled, false);
		windows.Close("trader");
		player.QuestJournal.RemoveQuest(quest);
	}

	[Fact]
	public void HudBarsShowThePlayersStats()
	{
		// The health bar is chosen by stat type among all the HUD stat bars.
		XUiC_HUDStatBar health = Array.Find(XUi.Instance.GetChildrenByType<XUiC_HUDStatBar>(), _bar => _bar.StatType == HUDStatTypes.Health);
		player.Health = 55;
		// Two frames give the bar time to update its label from the changed health.
		TestGame.Frames(2);
		// The label reads current/max, so health 55 with a maximum of 100 shows "55/100".
		Assert.Equal("55/" + (int)player.Stats.Health.Max, text(health, "barText"));
	}

	// The bag and toolbelt change outside the windows (a pickup): the open grids show it.
	[Fact]
	public void BackpackAndToolbeltShowTheInventory()
	{
		windows.Open("backpack", false, false, true);
		player.bag.AddItem(new ItemStack(item("resourceWood"), 6));
		player.inventory.SetItem(1, new ItemStack(item("terrStone"), 3));
		// The grid's stack controllers come in slot order, so index 0 is bag slot 0 and index 1 is
		// toolbelt slot 1.
		XUiC_ItemStack[] backpack = XUi.Instance.GetChildByType<XUiC_Backpack>().GetChildrenByType<XUiC_ItemStack>();
		XUiC_ItemStack[] toolbelt = XUi.Instance.GetChildByType<XUiC_Toolbelt>().GetChildrenByType<XUiC_ItemStack>();
		// The grid has one controller per bag slot.
		Assert.Equal(player.bag.GetSlots().Length, backpack.Length);
		Assert.Equal("6", text(backpack[0], "itemCount"));
		Assert.Equal("3", text(toolbelt[1], "itemCount"));
		// The icon sprite is named after the item.
		Assert.Equal("terrStone", ((XUiV_Sprite)toolbelt[1].GetChildById("itemIcon").ViewComponent).SpriteName);
	}

	[Fact]
	public void BackpackClicksMoveAStackAndTheSortButtonPacksTheBag()
	{
		windows.Open("backpack", false, false, true);
		ItemStack[] bag = player.bag.GetSlots();
		bag[0] = new ItemStack(item("resourceWood"), 6);
		// Slot 31 is the last of the 32 slots, so sorting has to move the stone all the way to the
		// front.
		bag[31] = new ItemStack(item("terrStone"), 2);
		XUiC_ItemStack[] slots = XUi.Instance.GetChildByType<XUiC_Backpack>().GetChildrenByType<XUiC_ItemStack>();
		player.bag.SetSlots(bag);
		// The first click picks the wood up into the carried stack, and the second puts it down in
		// slot 5.
		click(slots[0]);
		click(slots[5]);
		Assert.True(player.bag.GetSlots()[0].IsEmpty());
		Assert.Equal(6, player.bag.GetSlots()[5].count);
		click(window("windowBackpack").GetChildById("btnBackpackSort"));
		// After sorting, the stone comes first and the wood second, packed into slots 0 and 1.
		Assert.Equal(new[] { "terrStone", "resourceWood" }, new[] { name(player.bag.GetSlots()[0]), name(player.bag.GetSlots()[1]) });
		Assert.Equal(32, player.bag.GetSlots().Length);
		// The grid follows the sort: slot 0 now shows the stone's count.
		Assert.Equal("2", text(slots[0], "itemCount"));
	}

	[Fact]
	public void AStackPutDownIsShownInTheItemInfoWindow()
	{
		windows.Open("backpack", false, false, true);
		player.bag.AddItem(new ItemStack(item("terrStone"), 2));
		XUiC_ItemStack[] slots = XUi.Instance.GetChildByType<XUiC_Backpack>().GetChildrenByType<XUiC_ItemStack>();
		click(slots[0]);
		// Putting the stack down is what shows the item info window.
		click(slots[3]);
		Assert.True(XUi.Instance.GetWindow("windowItemInfo").IsVisible);
		// The window shows the item's localized name in upper case.
		Assert.Equal(ItemClass.GetForId(item("terrStone").type).localizedName.ToUpper(), text(window("windowItemInfo"), "itemName"));
	}

	// 300 wood carried onto a taken slot: another item swaps, the same item fills the slot up to
	// its stack size (500) and the rest stays carried.
	[Theory]
	[InlineData("terrStone", 10, 300, 10)]
	[InlineData("resourceWood", 10, 310, 0)]
	[InlineData("resourceWood", 300, 500, 100)]
	public void PuttingACarriedStackOnATakenSlotSwapsOrMerges(string _slotItem, int _slotCount, int _slotAfter, int _carriedAfter)
	{
		windows.Open("backpack", false, false, true);
		ItemStack[] bag = player.bag.GetSlots();
		bag[0] = new ItemStack(item("resourceWood"), 300);
		bag[1] = new ItemStack(item(_slotItem), _slotCount);
		player.bag.SetSlots(bag);
		XUiC_ItemStack[] slots = XUi.Instance.GetChildByType<XUiC_Backpack>().GetChildrenByType<XUiC_ItemStack>();
		// Slot 0's 300 wood is picked up as the carried stack.
		click(slots[0]);
		click(slots[1]);
		// Worked through: 10 wood plus 300 is 310, which fits, leaving nothing carried. 300 plus
		// 300 is 600, so the slot holds 500 and 100 stays carried. For stone, the slot takes the
		// wood and the 10 stone become the carried stack.
		Assert.Equal(_slotAfter, player.bag.GetSlots()[1].count);
		Assert.Equal(_carriedAfter, XUiC_DragAndDropWindow.CurrentStack.count);
	}

	// The craft count, stepped up by its button, multiplies what is taken and made.
	[Fact]
	public void CraftCountMultipliesTheIngredientsTakenAndTheItemsMade()
	{
		player.bag.AddItem(new ItemStack(item("resourceWood"), 9));
		// Clicking the tab opens the crafting window, and one frame lets its recipe list fill.
		click(selectorTab("crafting"));
		TestGame.Frames(1);
		click(recipe("woodBlock"));
		XUiController count = window("windowCraftingInfo").GetChildById("recipeCraftCount");
		click(count.GetChildById("countUp"));
		click(count.GetChildById("countUp"));
		Assert.Equal(2, ((XUiC_RecipeCraftCount)count).Count);
		TestGame.Frames(1);
		click(craftButton());
		// 9 wood less the 8 taken leaves 1, so each block costs 4, which matches the single-block
		// test's 6 minus 4.
		Assert.Equal(1, player.bag.GetItemCount(item("resourceWood")));
		// The frames give the craft queue time to finish both items.
		TestGame.Frames(20, 1f);
		Assert.Equal(2, XUi.Instance.PlayerInventory.GetItemCount(item("woodBlock")));
	}

	[Fact]
	public void CraftingCraftsTheChosenRecipeFromTheInventorysItems()
	{
		player.bag.AddItem(new ItemStack(item("resourceWood"), 6));
		click(selectorTab("crafting"));
		TestGame.Frames(1);
		click(recipe("woodBlock"));
		TestGame.Frames(1);
		Assert.Equal("WOOD BLOCK", text(window("windowCraftingInfo"), "recipeTitle"));
		click(craftButton());
		// The ingredients are taken when the craft button is clicked, before the item is made: 6
		// minus 4 leaves 2.
		Assert.Equal(2, player.bag.GetItemCount(item("resourceWood")));
		// Sixty frames give the single craft time to finish.
		TestGame.Frames(60);
		Assert.Equal(1, XUi.Instance.PlayerInventory.GetItemCount(item("woodBlock")));
	}

	[Fact]
	public void ARecipeWhoseIngredientsAreMissingCraftsNothing()
	{
		player.bag.AddItem(new ItemStack(item("terrStone"), 19));
		click(selectorTab("crafting"));
		TestGame.Frames(1);
		click(recipe("forge"));
		TestGame.Frames(1);
		Assert.Equal("FORGE", text(window("windowCraftingInfo"), "recipeTitle"));
		click(craftButton());
		TestGame.Frames(40, 1f);
		// None of the 19 stone are taken, and no forge is made.
		Assert.Equal(19, player.bag.GetItemCount(item("terrStone")));
		Assert.Equal(0, XUi.Instance.PlayerInventory.GetItemCount(item("forge")));
	}

	[Fact]
	public void MapAddsAWaypointThroughItsPopupsAndRemovesIt()
	{
		click(selectorTab("map"));
		// A right click on the map's click layer opens the context menu that offers a waypoint.
		click(window("windowMap").GetChildById("clicklayer"), -2);
		click(window("mapContextMenu").GetChildById("addWaypoint"));
		// The third entry of the popup list is chosen before the name editor appears.
		click(window("windowMapSubPopupList").GetChildrenByType<XUiC_MapSubPopupEntry>()[2]);
		UIInput input = window("windowWaypointEditor").GetChildById("waypointName").ViewComponent.UiTransform.GetComponent<UIInput>();
		input.value = "Home";
		// Submitting the input stores the typed name, and two frames let the list and the map
		// entries refresh.
		input.Submit();
		TestGame.Frames(2);
		Assert.Equal("Home", player.Waypoints.List[0].name);
		Assert.Equal("Home", window("windowWaypoints").GetChildByType<XUiC_MapWaypointListEntry>().Name.Text);
		// Adding the waypoint puts exactly one marker on the world's map objects.
		Assert.Single(GameManager.Instance.World.objectsOnMap.GetList(EnumMapObjectType.MapMarker));
		Assert.NotNull(window("windowMap").GetChildById("entries").ViewComponent.UiTransform.GetComponentInChildren<UISprite>());
		// The remove button deletes both the waypoint and its map marker.
		click(window("windowWaypoints").GetChildById("btnRemove"));
		Assert.Empty(player.Waypoints.List);
		Assert.Empty(GameManager.Instance.World.objectsOnMap.GetList(EnumMapObjectType.MapMarker));
	}

	// The console's givequest, as the player types it: the tracker follows the new quest.
	[Fact]
	public void QuestTrackerShowsTheQuestThePlayerIsGiven()
	{
		// Quests left by earlier tests are cleared, so the tracker can only follow the one given
		// here.
		clearQuests();
		SdtdConsole.Instance.ExecuteSync("gq quest_FirstSteps", null);
		TestGame.Frames(1);
		XUiController tracker = window("windowQuestTracker");
		Assert.Equal(QuestClass.GetQuest("quest_FirstSteps").Name, text(tracker, "questTitle"));
		Assert.True(tracker.GetChildByType<XUiC_QuestObjectiveEntry>().ViewComponent.IsVisible);
	}

	// The quest list's track button has an id its code hides, so tracking is left to the journal.
	[Fact]
	public void ChoosingAQuestShowsItInTheQuestWindows()
	{
		clearQuests();
		player.QuestJournal.AddQuest(QuestClass.CreateQuest("quest_FirstSteps"));
		player.QuestJournal.AddQuest(QuestClass.CreateQuest("quest_Scavenge"));
		click(selectorTab("quests"));
		TestGame.Frames(2);
		// The entry is found by quest ID, because its position in the list is not fixed.
		XUiC_QuestEntry chosen = Array.Find(XUi.Instance.GetChildByType<XUiC_QuestList>().GetChildrenByType<XUiC_QuestEntry>(), _e => _e.Quest != null && _e.Quest.ID == "quest_Scavenge");
		click(chosen);
		TestGame.Frames(1);
		// The description window holds the same quest object the entry holds, not a copy.
		Assert.Same(chosen.Quest, XUi.Instance.GetChildByType<XUiC_QuestDescriptionWindow>().CurrentQuest);
		Assert.Equal(QuestClass.GetQuest("quest_Scavenge").Name, text(window("windowQuestRewards"), "rewardsTitle"));
	}

	// The console's skillexp: the skill shown in the skill window gains its level there.
	[Fact]
	public void SkillInfoFollowsTheExperienceAddedToTheChosenSkill()
	{
		click(selectorTab("skills"));
		TestGame.Frames(1);
		XUiC_SkillEntry mining = Array.Find(XUi.Instance.GetChildByType<XUiC_SkillList>().GetChildrenByType<XUiC_SkillEntry>(), _e => _e.Skill != null && _e.Skill.Name == "skillMining");
		click(mining);
		TestGame.Frames(1);
		int level = mining.Skill.Level;
		// Adding exactly the experience still needed should raise the skill one level.
		SdtdConsole.Instance.ExecuteSync("skillexp skillMining " + mining.Skill.ExpToNextLevel, null);
		// level + 1 is added as integers before the string is joined, so level 1 with a maximum of
		// 10 reads "2/10".
		Assert.Equal(level + 1 + "/" + mining.Skill.MaxLevel, text(window("windowSkillInfo"), "skillLevel"));
	}

	[Fact]
	public void JournalListsTheTipThePlayerLearnedAndShowsIt()
	{
		player.PlayerJournal.AddJournalEntry("bedrollTip");
		TestGame.Frames(80);
		click(selectorTab("journal"));
		TestGame.Frames(1);
		XUiC_JournalEntry entry = XUi.Instance.GetChildByType<XUiC_JournalEntryList>().GetChildByType<XUiC_JournalEntry>();
		click(entry);
		TestGame.Frames(1);
		// The title is the localized text of the tip's key, which is "journalTip" followed by the
		// tip name.
		Assert.Equal(Localization.Get("journalTipbedrollTip", Localization.QuestPrefix), text(window("windowJournalDescription"), "entryTitle"));
	}

	[Fact]
	public void CreativeMenuGivesAnItemIntoTheBackpackOnlyWhenEnabled()
	{
		click(selectorTab("creative"));
		// With the preference off, clicking the tab leaves the creative window closed.
		Assert.False(windows.IsWindowOpen("creative"));
		GamePrefs.Set(EnumGamePrefs.CreativeMenuEnabled, true);
		click(selectorTab("creative"));
		TestGame.Frames(1);
		XUiC_CreativeStack first = XUi.Instance.GetChildByType<XUiC_CreativeStackGrid>().GetChildByType<XUiC_CreativeStack>();
		click(first);
		// The creative stack is picked up, then put down in the first backpack slot.
		click(XUi.Instance.GetChildByType<XUiC_Backpack>().GetChildByType<XUiC_ItemStack>());
		// The preference is reset before the assertion, so a failure does not leave creative mode
		// on.
		GamePrefs.Set(EnumGamePrefs.CreativeMenuEnabled, false);
		Assert.Equal(first.ItemStack.itemValue.type, player.bag.GetSlots()[0].itemValue.type);
	}

	// The shirt carried from the backpack onto the figure is worn; the slot's take action gives it back.
	// Chest armour names a slot of its own.
	[Fact]
	public void CharacterSheetShowsThePlayerAndWearsWhatIsPutOnIt()
	{
		player.bag.AddItem(new ItemStack(item("clothingShirt"), 1));
		click(selectorTab("character"));
		TestGame.Frames(1);
		// The window title is the player's name in upper case.
		Assert.Equal(GamePrefs.GetString(EnumGamePrefs.PlayerName).ToUpper(), text(window("windowCharacter"), "menuName"));
		// Clicking the bag's first slot picks the shirt up, and clicking the figure wears it.
		click(XUi.Instance.GetChildByType<XUiC_Backpack>().GetChildByType<XUiC_ItemStack>());
		click(window("windowCharacter").GetChildById("btnFigurine"));
		XUiC_EquipmentStack shirt = Array.Find(window("windowEquipment").GetChildrenByType<XUiC_EquipmentStack>(), _s => _s.EquipSlot == EquipmentSlots.Shirt);
		Assert.Equal("clothingShirt", name(shirt.ItemStack));
		// Moving the stack to its preferred location takes the shirt off and puts it back in the
		// bag.
		shirt.HandleMoveToPreferredLocation();
		Assert.True(shirt.ItemStack.IsEmpty());
		Assert.Equal(1, player.bag.GetItemCount(item("clothingShirt")));
		// The slot name "chestArmor" maps to the chest armour slot, not to the shirt slot.
		Assert.Equal(EquipmentSlots.ChestArmor, XUiM_PlayerEquipment.GetEquipSlotFromSlotName("chestArmor"));
	}

	[Fact]
	public void HoveringATabShowsItsToolTip()
	{
		// Hovering sets the shared tooltip to the tab's localized text, and ending the hover
		// clears it to empty.
		UICamera.Notify(selectorTab("map").ViewComponent.UiTransform.gameObject, "OnHover", true);
		Assert.Equal(Localization.Get("xuiMap"), XUiC_ToolTip.Current.ToolTip);
		UICamera.Notify(selectorTab("map").ViewComponent.UiTransform.gameObject, "OnHover", false);
		Assert.Equal(string.Empty, XUiC_ToolTip.Current.ToolTip);
	}

	private void clearQuests()
	{
		// The first quest is removed until none are left, which avoids changing the list while
		// walking over it.
		while (player.QuestJournal.quests.Count > 0)
		{
			player.QuestJournal.RemoveQuest(player.QuestJournal.quests[0]);
		}
	}

	// A tab of the selector over the backpack, opened as the inventory key opens it.
	private XUiController selectorTab(string _group)
	{
		// The backpack is opened first, because the selector exists only while it shows.
		windows.Open("backpack", false, false, true);
		return XUi.Instance.GetChildByType<XUiC_WindowSelector>().GetChildById(_group);
	}

	private static XUiC_RecipeEntry recipe(string _name)
	{
		// Returns null if no listed recipe has this name.
		return Array.Find(XUi.Instance.GetChildByType<XUiC_RecipeList>().GetChildrenByType<XUiC_RecipeEntry>(), _e => _e.Recipe != null && _e.Recipe.GetName() == _name);
	}

	private static XUiController craftButton()
	{
		// The craft button is the first "action" child of the item actions.
		return window("windowCraftingInfo").GetChildById("itemActions").GetChildrenById("action")[0];
	}

	private static XUiController window(string _name)
	{
		return XUi.Instance.GetWindow(_name).Controller;
	}

	private static string text(XUiController _parent, string _id)
	{
		// The cast throws if the child's view is not a label.
		return ((XUiV_Label)_parent.GetChildById(_id).ViewComponent).Text;
	}

	private static ItemValue item(string _name)
	{
		return ItemClass.GetItem(_name);
	}

	private static string name(ItemStack _stack)
	{
		return ItemClass.GetForId(_stack.itemValue.type).Name;
	}

	// A click on the view: button -1 is the left mouse button, -2 the right one.
	private static void click(XUiController _controller, int _button = -1)
	{
		// The touch ID tells the click handler which button was pressed. It is put back to -1
		// afterwards, so later notifications count as left clicks.
		UICamera.currentTouchID = _button;
		UICamera.Notify(_controller.ViewComponent.UiTransform.gameObject, "OnClick", null);
		UICamera.currentTouchID = -1;
	}
}
