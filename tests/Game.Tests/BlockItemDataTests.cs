/*
 * Each test feeds one data file to the base class's Load as inline XML text and then reads the
 * static tables the game's loaders fill from it: materials, physics bodies, blocks, animation
 * delays, items, quality tiers, recipes and loot. Tests of bad input look for the loader's report
 * among the base class's log lines instead of expecting an exception. Several tests name things
 * their own XML does not define, such as the wood material or the cookingPot item, so they rely on
 * whatever tables are already filled when the test runs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BlockItemDataTests : DataTest
{
	// A file saved with a byte-order mark loads as one without.
	[Theory]
	[InlineData("")]
	[InlineData("\uFEFF")]
	public void MaterialsKeepTheirPropertiesAndWater(string _byteOrderMark)
	{
		// Rock gets two properties and water only one, so the asserts cover a numeric property, a
		// named sound and a flag.
		Load("materials", _byteOrderMark + "<materials><material id='rock'><property name='Hardness' value='2'/><property name='StepSound' value='stone'/></material><material id='water'><property name='IsLiquid' value='true'/></material></materials>");

		// Hardness is read through Value, so the table holds a wrapper around the number, not a
		// bare float.
		Assert.Equal(2f, MaterialBlock.materials["rock"].Hardness.Value);
		Assert.Equal("stone", MaterialBlock.materials["rock"].stepSound.name);
		// Water is read from its own static field, not from the dictionary; the test expects that
		// field to hold the material whose IsLiquid property is true.
		Assert.True(MaterialBlock.water.IsLiquid);
	}

	[Fact]
	public void PhysicsBodiesAreWrittenBackAsRead()
	{
		// The save goes to the persistent data folder so that the same text can be fed back to
		// Load.
		string path = Path.Combine(Application.persistentDataPath, "physics_bodies.xml");
		Load("physics_bodies", "<physicsbodies><body name='small'><collider tag='E_BP_Body' type='Box'/></body></physicsbodies>");
		PhysicsBodiesFromXml.Save(path);
		Load("physics_bodies", File.ReadAllText(path));

		// Assert.Single also checks that reloading leaves one body, not the first load's body plus
		// the second's.
		PhysicsBodyLayout body = Assert.Single(PhysicsBodyLayout.BodyLayouts);
		Assert.Equal("small", body.Name);
		// Colliders[0][1] is the second attribute of the first collider; with tag first and type
		// second, as in the XML, its value is "Box".
		Assert.Equal("Box", body.Colliders[0][1].Value);
	}

	[Fact]
	public void BlocksTakeTheirClassAndMaterial()
	{
		// Block 0 must be named air (see the reports below), so it is included beside the block
		// under test.
		Load("blocks", "<blocks><block id='0' name='air'><property name='Material' value='air'/></block><block id='5' name='box'><property name='Class' value='SecureLoot'/><property name='Material' value='wood'/></block></blocks>");

		Block box = Block.GetBlockByName("box");
		// The Class value SecureLoot selects the type BlockSecureLoot.
		Assert.IsType<BlockSecureLoot>(box);
		Assert.Equal(5, box.blockID);
		// Assert.Same checks that the block shares the instance in the materials table rather than
		// holding a copy.
		Assert.Same(MaterialBlock.materials["wood"], box.blockMaterial);
	}

	[Theory]
	[InlineData("<block id='0' name='air'><property name='Material' value='slime'/></block>", "no valid material 'slime'")]
	[InlineData("<block id='0' name='air'><property name='Class' value='Jelly'/><property name='Material' value='air'/></block>", "unknown class Jelly")]
	[InlineData("<block id='1' name='rock'><property name='Material' value='stone'/></block>", "Block 0 (air) is missing")]
	public void BadBlocksAreReported(string _block, string _report)
	{
		Load("blocks", "<blocks>" + _block + "</blocks>");

		// Both the general heading and the specific reason must appear on one and the same log
		// line.
		Assert.Contains(log, (string _line) => _line.Contains("Cannot load XML for blocks") && _line.Contains(_report));
	}

	[Fact]
	public void AnimationDelaysFallBackToTheStandingDelay()
	{
		// Only ray_cast is given, so the moving delay can only come from the standing value.
		Load("animation_delays", "<animation_delays><holdtype id='3' ray_cast='0.5' gunjoint_position='1,2,3'/></animation_delays>");

		Assert.Equal(0.5f, AnimationDelayData.AnimationDelay[3].RayCastMoving);
		// The gunjoint position goes to a separate table, parsed from "1,2,3" as x, y and z.
		Assert.Equal(new Vector3(1f, 2f, 3f), AnimationGunjointOffsetData.AnimationGunjointOffset[3].position);
	}

	[Fact]
	public void ItemsFollowTheBlocksWithTheirActionsAndAttributes()
	{
		Load("items", "<items><item id='2' name='club'><property name='Material' value='wood'/><property class='Action0'><property name='Class' value='Melee'/></property><property class='Attributes'><property name='DegradationMax' value='100,200'/></property></item></items>");

		ItemClass club = ItemClass.GetItemClass("club");
		// Item ids sit after the block ids: the XML's id 2 becomes Block.ItemsStartHere + 2.
		Assert.Equal(Block.ItemsStartHere + 2, club.Id);
		Assert.Same(MaterialBlock.materials["wood"], club.MadeOfMaterial);
		Assert.IsType<ItemActionMelee>(club.Actions[0]);
		Assert.IsType<AttributeDegradationMax>(Assert.Single(club.Attributes));
		// A block also shows up as an item: the name woodBlock resolves to an ItemClassBlock.
		Assert.IsType<ItemClassBlock>(ItemClass.GetItemClass("woodBlock"));
	}

	[Fact]
	public void QualityTiersStartAtTheirLevel()
	{
		// Tier colours are red and blue; each tier covers the levels from its own level up to the
		// next tier's.
		Load("qualityinfo", "<qualityinfo><quality level='0' color='255,0,0' name='qBad'/><quality level='300' color='0,0,255' name='qGood'/></qualityinfo>");

		// 299 is below the second tier's 300, so it falls in the first tier and gets red; 300
		// itself gets blue.
		Assert.Equal(Color.red, QualityInfo.GetQualityColor(299));
		Assert.Equal(Color.blue, QualityInfo.GetQualityColor(300));
	}

	[Fact]
	public void RecipesLinkTheirItemsToolAndWildcard()
	{
		Load("recipes", "<recipes><recipe name='woodBlock' count='2' workstation='forge' tool='cookingPot'><ingredient name='resourceWood' count='4'/></recipe><recipe name='resourceScrapIron'><ingredient name='wildcardForge'/></recipe></recipes>");

		Recipe block = CraftingManager.GetRecipe("woodBlock");
		Assert.Equal(2, block.count);
		Assert.Equal("forge", block.craftingArea);
		// Tool and ingredient names are stored as item types, so they are compared against
		// GetItem(...).type.
		Assert.Equal(ItemClass.GetItem("cookingPot").type, block.craftingToolType);
		Assert.Equal(ItemClass.GetItem("resourceWood").type, block.ingredients[0].itemValue.type);
		Assert.Equal(4, block.ingredients[0].count);
		// An ingredient named wildcardForge sets the recipe's wildcard flag.
		Assert.True(CraftingManager.GetRecipe("resourceScrapIron").wildcardForgeCategory);
	}

	[Fact]
	public void RecipeOfAnUnknownItemIsReported()
	{
		Load("recipes", "<recipes><recipe name='woodBlock'><ingredient name='unobtainium'/></recipe></recipes>");

		Assert.Contains(log, (string _line) => _line.Contains("Cannot load XML for recipes") && _line.Contains("Unknown item 'unobtainium'"));
	}

	[Fact]
	public void LootContainersTakeTheirGroupsItemsAndPlaceholders()
	{
		Load("loot", "<lootcontainers><lootgroup name='food'><item name='canBeans' count='1,2'/></lootgroup><lootcontainer id='3' size='4,2'><item group='food'/><item name='gunPistol' prob='0.5'/></lootcontainer><lootplaceholder name='cntRandomLoot'><block name='cntCrate'/></lootplaceholder></lootcontainers>");

		LootContainer container = LootContainer.lootList[3];
		Assert.Equal(new Vector2i(4, 2), container.size);
		// The group entry is expanded, so the container's first item to spawn is the group's
		// canBeans.
		Assert.Equal(ItemClass.GetItem("canBeans").type, container.itemsToSpawn[0].item.type);
		// The count "1,2" gives a minimum of 1 and a maximum of 2.
		Assert.Equal(2, container.itemsToSpawn[0].maxCount);
		Assert.Equal(0.5f, container.itemsToSpawn[1].prob);
		// The placeholder lists a single block, so any seed must replace it with cntCrate; the
		// seeded Random keeps the call repeatable.
		Assert.Equal(Block.GetBlockValue("cntCrate").type, LootContainer.lootPlaceholderMap.Replace(Block.GetBlockValue("cntRandomLoot"), new System.Random(0)).type);
	}
}
