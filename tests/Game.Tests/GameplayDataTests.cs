/*
 * Feeds small XML snippets to DataTest's Load under a data kind name, then reads the game's
 * registries to check that parsed values and links to other data survive. Two tests cover
 * failures: a buff naming an undefined smell makes the later weather load throw, while an unknown
 * trader item is only written to the captured log.
 */
using System;
using Xunit;

public class GameplayDataTests : DataTest
{
	[Fact]
	public void BuffsKeepTheirModifiersAndLinks()
	{
		// The condition 'wellness >= 10' becomes a BuffConditions entry keyed by the stat name,
		// with a greater-or-equal counter type and value 10; 'burning' is declared as well, the
		// buff that debuff names.
		Load("buffs", "<buffs><buff id='cold' duration='10' stack_mode='Reset' debuff='burning' cures='medicalBandage' conditions='wellness >= 10'><modifier stat='health' uid='7' ot_value='-1' frequency='2'/></buff><buff id='burning'/></buffs>");

		MultiBuffClass cold = MultiBuffClass.FindClass("cold");
		Assert.Equal(10f, cold.FDuration);
		Assert.Equal(EnumBuffStacking.Reset, cold.StackMode);
		Assert.Equal("burning", cold.DebuffBuff);
		Assert.Equal("medicalBandage", Assert.Single(cold.Cures));
		// Assert.Single fails unless there is exactly one modifier, and hands it back for the
		// field checks.
		MultiBuffClass.Modifier modifier = Assert.Single(cold.Modifiers);
		Assert.Equal(7, modifier.ModifierUID);
		Assert.Equal(-1f, modifier.ModifierValueStart);
		Assert.Equal(2f, modifier.ModifierFrequency);
		Assert.Equal(EnumMultiBuffClassConditionType.Counter_GreaterOrEqual, cold.BuffConditions["wellness"].ConditionType);
		Assert.Equal(10f, cold.BuffConditions["wellness"].Value);
	}

	[Fact]
	public void SoundsKeepTheirClipsAndNoise()
	{
		// The noise element gives only range and ttl, so the muffledWhenCrouched of 1 checked
		// below is what the loader leaves when that attribute is absent.
		Load("sound", "<sounds><sound name='bang'><clip name='Sounds/bang' source='Weapon' loop='true'/><noise range='40' ttl='2'/></sound></sounds>");

		Audio.SoundGroup bang = Audio.Manager.audioData["bang"];
		Assert.Equal("Sounds/bang", bang.audioClipMap[0].clipName);
		Assert.True(bang.audioClipMap[0].forceLoop);
		Assert.Equal(40f, bang.noiseData.range);
		Assert.Equal(1f, bang.noiseData.muffledWhenCrouched);
	}

	[Fact]
	public void SmellsReachTheItemsAndBuffsGivingThemOff()
	{
		// Neither canBeans nor foodPoisoning is defined here; the checks pass only if the item and
		// buff already loaded name smellFood (range 30) and smellSick (range 1).
		Load("weather", "<weather_survival><smells><smell name='smellFood' range='30' strength='1' belt_range='5' belt_strength='0.5'/><smell name='smellSick' range='1' strength='1' belt_range='1' belt_strength='1'/></smells></weather_survival>");

		Assert.Equal(30f, ItemClass.GetItemClass("canBeans").Smell.range);
		Assert.Equal(1f, MultiBuffClass.FindClass("foodPoisoning").Smell.range);
	}

	[Fact]
	public void BuffGivingOffAnUndefinedSmellStopsTheLoad()
	{
		// The buff is loaded first and names smellRot; the weather load after it defines only
		// smellFood, so linking the buff's smell fails and the message names the missing smell.
		Load("buffs", "<buffs><buff id='stench' smell='smellRot'/></buffs>");

		Exception e = Assert.Throws<Exception>(() => Load("weather", "<weather_survival><smells><smell name='smellFood' range='30' strength='1' belt_range='5' belt_strength='0.5'/></smells></weather_survival>"));
		Assert.Contains("smellRot", e.Message);
	}

	[Fact]
	public void SkillsKeepTheirEffectsAndLockTheirRecipes()
	{
		Load("progression", "<progression><player max_level='50'/><skills><skill name='skillAiming' default_level='2'><effect name='EntityDamage' modifier='Addition' base='1' per_level='0.5'/><recipe name='gunPistol' level='3'/></skill></skills></progression>");

		// Skills are keyed by the hash of the skill name. At default level 2 the EntityDamage
		// addition is 1 plus 0.5 per level, so 10 becomes 10 + 1 + 2 * 0.5 = 12.
		Skill aiming = Skills.AllSkills["skillAiming".GetHashCode()];
		float damage = 10f;
		aiming.ModifyValue(Skill.Effects.EntityDamage, ref damage);
		Assert.Equal(12f, damage);
		Assert.Equal(50, Progression.MaxLevel);
		Assert.True(CraftingManager.GetLockedRecipeIsType("gunPistol", CraftingManager.RecipeLockTypes.Skill));
	}

	[Fact]
	public void QuestsTakeTheirObjectivesAndRewards()
	{
		// The objective's value stays the string '5', and recv='end' becomes the QuestCompletion
		// receive stage.
		Load("quests", "<quests><quest id='quest_FirstSteps' icon='ui_quest'><objective type='ZombieKill' id='zombieMale' value='5'/><reward type='Item' id='canBeans' value='2' recv='end'/></quest></quests>");

		QuestClass quest = QuestClass.GetQuest("quest_FirstSteps");
		Assert.Equal("ui_quest", quest.Icon);
		Assert.Equal("5", Assert.IsType<ObjectiveZombieKill>(Assert.Single(quest.Objectives)).Value);
		BaseReward reward = Assert.IsType<RewardItem>(Assert.Single(quest.Rewards));
		Assert.Equal(BaseReward.ReceiveStages.QuestCompletion, reward.ReceiveStage);
	}

	[Fact]
	public void TradersTakeTheirGroupsTiersAndItems()
	{
		// Ranges are written 'min,max': count '2,6' gives maxCount 6, level '5,10' gives minLevel
		// 5, quality '100,250' gives maxQuality 250; items_count='all' is stored as minCount -1.
		// The trader is found at its id 4.
		Load("traders", "<traders currency_item='casinoCoin'><trader_item_groups><group name='food' items_count='all'><item name='canBeans' count='2,6'/></group></trader_item_groups><trader_info id='4' reset_interval='2'><trader_items><item group='food'/></trader_items><tier_items level='5,10'><item name='gunPistol' quality='100,250'/></tier_items></trader_info></traders>");

		TraderInfo trader = TraderInfo.traderInfoList[4];
		Assert.Equal(2, trader.ResetInterval);
		TraderInfo.TraderItemGroup food = trader.traderItems[0].group;
		Assert.Equal(-1, food.minCount);
		Assert.Equal(6, food.items[0].maxCount);
		TraderInfo.TierItemGroup tier = Assert.Single(trader.TierItemGroups);
		Assert.Equal(5, tier.minLevel);
		Assert.Equal(250, tier.traderItems[0].maxQuality);
	}

	[Fact]
	public void TraderSellingAnUnknownItemIsReported()
	{
		// Unlike the undefined smell, an unknown item does not throw; it is only reported, so the
		// check reads DataTest's captured log lines.
		Load("traders", "<traders><trader_info id='4'><trader_items><item name='unobtainium'/></trader_items></trader_info></traders>");

		Assert.Contains(log, (string _line) => _line.Contains("Unknown item 'unobtainium'"));
	}

	[Fact]
	public void RulesNameTheRulesetInUse()
	{
		// The ruleset attribute makes 'small' the current ruleset; the cell_rule outside any
		// ruleset goes into the top-level CellRules, with its path material resolved to a block,
		// compared by block type.
		Load("rules", "<rules ruleset='small'><ruleset name='small' cell_size='600'><cell_rule name='wild' prob='2'/></ruleset><cell_rule name='wild' path_material='terrGravel'/></rules>");

		RWG2.Rules.RWGRules rules = RWG2.Rules.RWGRules.Instance;
		Assert.Equal(600, rules.CurrentRuleset.CellSize);
		Assert.True(rules.CurrentRuleset.CellRules.ContainsKey("wild"));
		Assert.Equal(Block.GetBlockValue("terrGravel").type, rules.CellRules["wild"].PathMaterial.type);
	}
}
