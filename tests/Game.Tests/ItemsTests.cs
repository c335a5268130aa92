/*
 * Exercises the local player's buffs, consumables, gun, quests and cheat commands in the
 * client-hosted game, and loot crates and vending machines through a player spawned on the
 * dedicated server. xUnit builds a new instance for each test, so the constructor and Dispose call
 * reset on either side of every test. Most checks read the player's stats, inventory, bag or quest
 * journal straight after a call or after a number of frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The player's buffs, items, quests and the console commands named here run where the player is
// the local one: a server sends a client's player's buffs to its client (MultiBuffClassAction
// .Execute) and its console commands back to it (IsExecuteOnClient), and quest rewards go to the
// local player. Those tests take the player of the client hosting its own game; containers and
// traders are opened on the dedicated server by a joining client's player.
public class ItemsTests : IDisposable
{
	/// <summary>
	/// Read afresh on each use, so it follows whichever world GameManager holds at the time rather
	/// than one kept from an earlier test.
	/// </summary>
	private static World world => GameManager.Instance.World;

	public ItemsTests()
	{
		// Clears what an earlier test, possibly from another class, left on the local player
		// before this test starts.
		reset();
	}

	public void Dispose()
	{
		reset();
	}

	// The client's player plays on from test to test (and from the other classes' tests): each test
	// begins and ends with it free of quests (which then stop listening to the quest events), buffs
	// and items.
	private static void reset()
	{
		// Before any game has started GameManager or its world may be null, or no local player
		// exists; then there is nothing to clear.
		EntityPlayerLocal player = GameManager.Instance?.World?.GetLocalPlayer();
		if (player != null)
		{
			// Iterates over a copy, so removing each quest does not change the list being walked.
			new List<Quest>(player.QuestJournal.quests).ForEach(player.QuestJournal.RemoveQuest);
			player.Stats.RemoveAllBuffs();
			// Replaces the bag's contents with a fresh array of the same length.
			player.bag.SetSlots(ItemStack.CreateArray(player.bag.GetSlots().Length));
			for (int i = 0; i < 8; i++)
			{
				// Empties the first 8 inventory slots, each with its own clone of the empty stack.
				player.inventory.SetItem(i, ItemStack.Empty.Clone());
			}
		}
	}

	/// <summary>
	/// The command's output lines are dropped; each test checks the game state the command changed.
	/// </summary>
	private static void run(string _command)
	{
		SdtdConsole.Instance.ExecuteSync(_command, null);
	}

	[Fact]
	public void BuffTicksOnItsEntityChangesItsStatAndEnds()
	{
		EntityPlayerLocal player = TestGame.Client();
		float health = player.Stats.Health.Value;
		// Starts burning directly on the player; over the next 100 frames the test expects it to
		// take 10 health and then end.
		Assert.True(MultiBuffClassAction.NewAction("burning").Execute(player.entityId, player, false, EnumBodyPartHit.None, null));
		TestGame.Frames(20 * 5);
		Assert.Equal(health - 10f, player.Stats.Health.Value);
		Assert.False(player.Stats.FindBuff("burning"));
		// A damage action given only an amount deals it once.
		MultiBuffAction hit = new MultiBuffAction(world.worldTime, "damage(5)", null);
		hit.Execute(new MultiBuff(player.entityId, MultiBuffClass.FindClass("burning"), player, null), 0.05f, world.worldTime);
		Assert.Equal(health - 15f, player.Stats.Health.Value);
		Assert.True(hit.IsComplete);
	}

	[Fact]
	public void ConsumableActionAppliesItsBuffsAndIsUsedUp()
	{
		EntityPlayerLocal player = TestGame.Client();
		// Food is set to 20 first so the can's effect can be measured: eating one of the two cans
		// should give 40 food, the wellFed buff and one can left.
		player.Stats.Food.Value = 20f;
		player.inventory.SetItem(0, new ItemStack(ItemClass.GetItem("canBeans"), 2));
		player.inventory.SetHoldingItemIdx(0);
		player.inventory.Execute(0, true);
		Assert.Equal(40f, player.Stats.Food.Value);
		Assert.True(player.Stats.FindBuff("wellFed"));
		Assert.Equal(1, player.inventory.GetItem(0).count);
	}

	[Fact]
	public void RangedItemFiresUsesAmmunitionAndReloads()
	{
		EntityPlayerLocal player = TestGame.Client();
		ItemValue gun = new ItemValue(ItemClass.GetItem("gunPistol").type, true);
		// Meta holds the loaded rounds: with 1 round loaded and 30 in the bag, firing and
		// reloading should leave a full 12 in the gun and 30 - 12 = 18 in the bag.
		gun.Meta = 1;
		ItemValue ammo = ItemClass.GetItem("ammo9mmBulletBall");
		player.inventory.SetItem(0, new ItemStack(gun, 1));
		player.inventory.SetHoldingItemIdx(0);
		player.bag.AddItem(new ItemStack(ammo, 30));
		TestGame.Frames(1);
		player.inventory.Execute(0, false);
		TestGame.Frames(20 * 3);
		Assert.Equal(12, player.inventory.holdingItemItemValue.Meta);
		Assert.Equal(18, player.bag.GetItemCount(ammo));
	}

	[Fact]
	public void QuestObjectivesAdvanceFromQuestEventsAndItsRewardsAreGiven()
	{
		EntityPlayerLocal player = TestGame.Client();
		player.QuestJournal.AddQuest(QuestClass.CreateQuest("quest_FirstSteps"));
		Quest quest = player.QuestJournal.FindActiveQuest("quest_FirstSteps");
		// Three kill events finish the quest as the game's own quest data defines it; the rewards
		// should take 100 off the experience to the next level, give two cans and add
		// quest_Scavenge to the journal.
		int expToNext = player.ExpToNextLevel;
		for (int i = 0; i < 3; i++)
		{
			QuestEventManager.Current.ZombieKilled("zombieMale");
		}
		Assert.Equal(Quest.QuestState.Completed, quest.CurrentState);
		Assert.Equal(expToNext - 100, player.ExpToNextLevel);
		Assert.Equal(2, XUi.Instance.PlayerInventory.GetItemCount(ItemClass.GetItem("canBeans")));
		Assert.NotNull(player.QuestJournal.FindActiveQuest("quest_Scavenge"));
		// A quest offered but not taken shows its rewards.
		Assert.Equal("250", QuestClass.CreateQuest("quest_Scavenge").Rewards[0].ValueText);
	}

	[Fact]
	public void BuffAndStatCommandsChangeThePlayer()
	{
		EntityPlayerLocal player = TestGame.Client();
		// buffc adds and debuff removes a buff; starve and thirsty set food and water to the given
		// value, and exhausted sets stamina to that fraction of its maximum, so 0.25 gives Max /
		// 4.
		run("buffc burning");
		Assert.True(player.Stats.FindBuff("burning"));
		run("debuff burning");
		Assert.False(player.Stats.FindBuff("burning"));
		run("starve 50");
		run("thirsty 25");
		run("exhausted 0.25");
		Assert.Equal(50f, player.Stats.Food.Value);
		Assert.Equal(25f, player.Stats.Water.Value);
		Assert.Equal(player.Stats.Stamina.Max / 4f, player.Stats.Stamina.Value);
	}

	[Fact]
	public void SkillExperienceCommandRaisesTheSkill()
	{
		Skill mining = TestGame.Client().Skills.GetSkillByName("skillMining");
		int level = mining.Level;
		// Only compares with the level read before, so any rise passes.
		run("skillexp skillMining 10000");
		Assert.True(mining.Level > level);
	}

	[Fact]
	public void QuestCommandsGiveAndRemoveAQuest()
	{
		EntityPlayerLocal player = TestGame.Client();
		// The journal holds no quest after rq, as reset cleared all others before the test.
		run("gq quest_FirstSteps");
		Assert.True(player.QuestJournal.FindActiveQuest("quest_FirstSteps").Active);
		run("rq quest_FirstSteps");
		Assert.Empty(player.QuestJournal.quests);
	}

	[Fact]
	public void GiveQualityItemDropsItAtThePlayer()
	{
		EntityPlayerLocal player = TestGame.Client();
		run("ggqi gunPistol 300");
		// Takes the last EntityItem in the entity list as the one just dropped; it should carry
		// quality 300 and lie within 1 unit of the player.
		EntityItem item = (EntityItem)world.Entities.list.FindLast((Entity _e) => _e is EntityItem);
		Assert.Equal(ItemClass.GetItem("gunPistol").type, item.itemStack.itemValue.type);
		Assert.Equal(300, item.itemStack.itemValue.Quality);
		Assert.True((item.position - player.position).magnitude < 1f);
	}

	[Fact]
	public void LootContainerRollsItsItemsFromTheLootGroups()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		Vector3i pos = World.worldToBlockPos(player.position) + new Vector3i(2, 0, 0);
		// Places a crate two blocks east and activates it as the player would; the roll should
		// leave 1 to 3 filled stacks and mark the container touched.
		world.SetBlockRPC(pos, Block.GetBlockValue("cntCrate"));
		Block.GetBlockByName("cntCrate").OnBlockActivated(world, 0, pos, world.GetBlock(pos), player);
		TileEntityLootContainer te = (TileEntityLootContainer)world.GetTileEntity(0, pos);
		List<ItemStack> items = new List<ItemStack>(te.items).FindAll((ItemStack _s) => !_s.IsEmpty());
		Assert.InRange(items.Count, 1, 3);
		Assert.True(te.bTouched);
	}

	[Fact]
	public void TraderSellsFromItsTraderInfo()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		Vector3i pos = World.worldToBlockPos(player.position) + new Vector3i(0, 0, 2);
		// A vending machine two blocks along z, activated to fill its TraderData; every primary
		// stock item must be one of the listed names, and the single tier item's quality must lie
		// in 100 to 250.
		world.SetBlockRPC(pos, Block.GetBlockValue("cntVendingMachine"));
		Block.GetBlockByName("cntVendingMachine").OnBlockActivated(world, 0, pos, world.GetBlock(pos), player);
		TraderData trader = ((TileEntityVendingMachine)world.GetTileEntity(0, pos)).TraderData;
		List<string> sold = new List<string> { "canBeans", "drinkJarBoiledWater", "meleeToolStoneAxe", "cookingPot", "ammo9mmBulletBall", "medicalBandage" };
		Assert.NotEmpty(trader.PrimaryInventory);
		Assert.All(trader.PrimaryInventory, (ItemStack _s) => Assert.Contains(ItemClass.GetForId(_s.itemValue.type).Name, sold));
		ItemValue tierGun = Assert.Single(trader.TierItemGroups[0]).itemValue;
		Assert.InRange(tierGun.Quality, 100, 250);
	}
}
