/*
 * Tests the RWG2 world generator. The server must play on the world its seed generates. The
 * preview window must rebuild the same start cell from the game name, and seeds must be
 * repeatable. A hub cell must also survive serialization when a lot's prefab does not load.
 * Preview and the last test replace the RWGCore and RWGRules singletons and restore them in
 * finally blocks. Cells, Hubs and Paths reduce cells to strings so that two generations can be
 * compared as text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using RWG2;
using RWG2.MathUtils;
using RWG2.PathGenerators;
using RWG2.Rules;
using UnityEngine;
using Xunit;

public class WorldGenerationTests
{
	// The preview window's generator for a seed text, read by _read. It takes the place of the running
	// world's generator and rules (one of each at a time), which are put back after.
	private static string Preview(string _seed, Func<RWGCore, string> _read)
	{
		// The generator needs the game's static data, which Data loads once per run.
		TestGame.Data();
		RWGCore core = RWGCore.Instance;
		RWGRules rules = RWGRules.Instance;
		try
		{
			new XUiC_WorldGenerationPreviewWindow().SetSeed(_seed.GetStableHashCode());
			return _read(RWGCore.Instance);
		}
		finally
		{
			// Restored even if _read throws, so later tests still find the running world's
			// generator and rules.
			RWGCore.Instance = core;
			RWGRules.Instance = rules;
		}
	}

	private static string Cells(RWGCore _core, Func<HubCell, string> _read)
	{
		StringBuilder sb = new StringBuilder();
		// Reads the three cells at grid x = -1, 0 and 1 on row 0, each followed by '|'.
		for (int x = -1; x <= 1; x++)
		{
			sb.Append(_read(_core.GetBiomeCellByGridPos(new Vector2i(x, 0)))).Append('|');
		}
		return sb.ToString();
	}

	private static string Hubs(HubCell _cell)
	{
		// The null-conditional reads let cells without a hub rule or generator still give a
		// string; each lot contributes its prefab name and area.
		return _cell.HubRule?.Name + _cell.HubGenerator?.BoundingBox + string.Join(",", _cell.lots.Select(l => l.PrefabName + l.Area));
	}

	private static string Paths(HubCell _cell)
	{
		// Each path contributes its type name and every point's x, y and height, so any change in
		// routing or grading changes the text.
		return string.Join(",", _cell.Paths.Select(p => p.GetType().Name + string.Join(";", p.Points.Select(q => q.Point.x + " " + q.Point.y + " " + q.Height))));
	}

	[Fact]
	public void TheServerGeneratesTheWorldOfItsSeedAndPlaysOnIt()
	{
		EntityPlayer player = TestGame.SpawnPlayer();
		World world = GameManager.Instance.World;
		Assert.IsType<ChunkProviderGenerateWorld>(world.ChunkCache.ChunkProvider);
		Vector3i feet = World.worldToBlockPos(player.position);
		// The block below the feet must be solid (type not 0), and the feet block must be empty.
		Assert.NotEqual(0, world.GetBlock(feet.x, feet.y - 1, feet.z).type);
		Assert.Equal(0, world.GetBlock(feet.x, feet.y, feet.z).type);

		// the start town's first street, its chunk generated for an observer, lies on the ground
		PathAbstract street = RWGCore.Instance.GetBiomeCellByGridPos(Vector2i.zero).Paths.First(p => p is PathStreet);
		Vector2 at = street.Points[street.Points.Count / 2].Point;
		// The observer makes the server generate the chunks around the street's midpoint, so
		// GetChunkSync below finds that chunk.
		GameManager.Instance.AddChunkObserver(new Vector3(at.x, 0f, at.y), false, 0, -1);
		int x = Mathf.FloorToInt(at.x), z = Mathf.FloorToInt(at.y);
		Chunk chunk = world.ChunkCache.GetChunkSync(World.toChunkXZ(x), World.toChunkXZ(z));
		int ground = chunk.GetTerrainHeight(World.toBlockXZ(x), World.toBlockXZ(z));
		// The block at the terrain height must be the street's material, with air above it.
		Assert.Equal(street.PathMaterial.type, world.GetBlock(x, ground, z).type);
		Assert.Equal(0, world.GetBlock(x, ground + 1, z).type);
	}

	[Fact]
	public void ThePreviewOfTheGameNameShowsTheWorldTheServerGenerated()
	{
		TestGame.Server();
		HubCell served = RWGCore.Instance.GetBiomeCellByGridPos(Vector2i.zero);
		string shown = Preview(GamePrefs.GetString(EnumGamePrefs.GameName), core => Hubs(core.GetBiomeCellByGridPos(Vector2i.zero)) + Paths(core.GetBiomeCellByGridPos(Vector2i.zero)));
		Assert.Equal(Hubs(served) + Paths(served), shown);
	}

	[Theory]
	[InlineData("biomes")]
	[InlineData("hubs")]
	[InlineData("paths")]
	public void ASeedGivesItsWorldAgainAndAnotherSeedAnotherWorld(string _aspect)
	{
		// Biomes are sampled on a 20 by 20 grid spaced 300 apart from -3000. For i = 21, x = 1 *
		// 300 - 3000 = -2700 and z = -2700. Each biome id becomes one character counted from 'a'.
		Func<RWGCore, string> read = _aspect == "biomes"
			? core => string.Concat(Enumerable.Range(0, 400).Select(i => (char)('a' + core.biomeProvider.GetBiomeId(i % 20 * 300 - 3000, i / 20 * 300 - 3000))))
			: core => Cells(core, _aspect == "hubs" ? Hubs : Paths);
		string world = Preview("Seed1", read);
		Assert.Equal(world, Preview("Seed1", read));
		Assert.NotEqual(world, Preview("Seed2", read));
	}

	[Fact]
	public void ALayoutLotWhosePrefabDoesNotLoadIsStoredWithoutOne()
	{
		TestGame.Data();
		RWGCore core = RWGCore.Instance;
		RWGRules rules = RWGRules.Instance;
		try
		{
			// A minimal ruleset: cell 0,0 gets a town hub whose layout has one street and one lot
			// naming a prefab that does not exist.
			RulesFromXml.Load(new XmlFile(Encoding.UTF8.GetBytes(
				"<rules ruleset='r'><ruleset name='r' terrain_generator='t' biome_generator='t'><cell_rule name='c' grid='0,0'/></ruleset>" +
				"<cell_rule name='c'><hub_rule name='h'/></cell_rule><hub_rule name='h' type='town' layout='l'/>" +
				"<hub_layout name='l' township='town'><street name='s' start='-20,0' end='20,0'/><lot name='a' position='2,2' size='10,10' prefab='no_such_prefab'/></hub_layout>" +
				"<terrain_generator name='t' output='n'><module name='n' type='FastNoise'/></terrain_generator>" +
				"<biome_generator name='t' output='n'><module name='n' type='FastNoise'/></biome_generator></rules>")));
			// Building the generator with seed 1 replaces RWGCore.Instance, which the next line
			// reads.
			new RWGBiomeGenerator(1, new RWGPrefabDecorator(null), true);
			HubCell cell = RWGCore.Instance.GetBiomeCellByGridPos(Vector2i.zero);
			// the cell reads back its layout hub and a lot's driveway as well
			cell.lots.Single().Driveway = cell.Paths.First();
			MemoryStream stream = new MemoryStream();
			cell.Write(new BinaryWriter(stream));
			// Rewinds the stream so that a fresh cell reads what was just written.
			stream.Position = 0;
			HubCell read = new HubCell(Vector2i.zero);
			read.Read(new BinaryReader(stream));
			// The lot is kept without a prefab, and the hub comes back as a layout generator, with
			// the driveway's points intact.
			Assert.Equal(string.Empty, read.lots.Single().PrefabName);
			Assert.IsType<RWG2.HubGenerators.HGHubLayout>(read.HubGenerator);
			Assert.Equal(cell.Paths.First().Points.Count, read.lots.Single().Driveway.Points.Count);
		}
		finally
		{
			RWGCore.Instance = core;
			RWGRules.Instance = rules;
		}
	}
}
