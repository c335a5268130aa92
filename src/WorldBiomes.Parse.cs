/*
 * Reads biomes.xml: <biomes> holds <biome name id color radiation> elements, each with <layers>
 * (<layer depth filluptoheight blockname>, holding <resource blockname prob group generation>),
 * <decorations> (<decoration type="block" blockname prob rotatemax> or type="prefab" name prob)
 * and <subbiome prob freq> elements built the same way; <pois> holds <poi color blockname> with
 * <decal texture face prob> and <blockontop blockname prob offset>. Colours are hex, 0xRRGGBB.
 * Without _instantiateReferences no block name is looked up and every block stays air.
 */
using System;
using System.Xml;

public partial class WorldBiomes
{
	/// <summary>
	/// Reads every biome before any poi, and throws on an id, number or enum name that does not
	/// parse, which stops the load partway with some entries already stored.
	/// </summary>
	private void parseBiomesXml(XmlDocument _genxml, bool _instantiateReferences)
	{
		foreach (XmlElement biome in _genxml.DocumentElement.SelectNodes("biomes/biome"))
		{
			// The id goes through byte.Parse, so it must lie in 0 to 255 or the parse throws.
			BiomeDefinition bd = new BiomeDefinition(byte.Parse(biome.GetAttribute("id")), biome.GetAttribute("name"), parseColor(biome.GetAttribute("color")));
			bd.m_RadiationLevel = biome.HasAttribute("radiation") ? int.Parse(biome.GetAttribute("radiation")) : 0;
			fillBiome(bd, biome, _instantiateReferences);
			// Each of the three maps is written by indexer, so a later biome with the same colour,
			// id or name replaces the earlier one only in that map, and the maps can then
			// disagree.
			biomeMap[bd.m_uiColor] = bd;
			m_Id2BiomeMap[bd.m_Id] = bd;
			nameToBiomeMap[bd.m_sBiomeName] = bd;
		}
		foreach (XmlElement poi in _genxml.DocumentElement.SelectNodes("pois/poi"))
		{
			string blockName = poi.GetAttribute("blockname");
			PoiMapElement element = new PoiMapElement(blockName, blockValue(blockName, _instantiateReferences));
			foreach (XmlElement decal in poi.SelectNodes("decal"))
			{
				// Enum.Parse here is case-sensitive, so the face name must match a BlockFace
				// member exactly or it throws.
				element.decals.Add(new PoiMapDecal(int.Parse(decal.GetAttribute("texture")), (BlockFace)Enum.Parse(typeof(BlockFace), decal.GetAttribute("face")), Utils.ParseFloat(decal.GetAttribute("prob"))));
			}
			foreach (XmlElement top in poi.SelectNodes("blockontop"))
			{
				element.blocksOnTop.Add(new PoiMapBlock(blockValue(top.GetAttribute("blockname"), _instantiateReferences), Utils.ParseFloat(top.GetAttribute("prob")), top.HasAttribute("offset") ? int.Parse(top.GetAttribute("offset")) : 0));
			}
			// Pois are keyed by parsed colour alone, so two pois with the same colour leave only
			// the last one.
			poiMap[parseColor(poi.GetAttribute("color"))] = element;
		}
	}

	private void fillBiome(BiomeDefinition _bd, XmlElement _element, bool _instantiateReferences)
	{
		foreach (XmlElement layer in _element.SelectNodes("layers/layer"))
		{
			// The layer's own blockname, prob and rotatemax become its fill block through
			// blockDecoration, just as a resource does.
			BiomeLayer bl = new BiomeLayer(int.Parse(layer.GetAttribute("depth")), layer.HasAttribute("filluptoheight") ? int.Parse(layer.GetAttribute("filluptoheight")) : 0, blockDecoration(layer, _instantiateReferences));
			foreach (XmlElement resource in layer.SelectNodes("resource"))
			{
				BiomeBlockDecoration res = blockDecoration(resource, _instantiateReferences);
				if (resource.HasAttribute("generation"))
				{
					res.m_resourceGeneration = (BiomeBlockDecoration.ResourceGeneration)Enum.Parse(typeof(BiomeBlockDecoration.ResourceGeneration), resource.GetAttribute("generation"));
				}
				// Resources without a group all fall into group 0.
				bl.AddResource(resource.HasAttribute("group") ? int.Parse(resource.GetAttribute("group")) : 0, res);
			}
			_bd.m_Layers.Add(bl);
		}
		foreach (XmlElement deco in _element.SelectNodes("decorations/decoration"))
		{
			// Only the exact, case-sensitive value "prefab" makes a prefab decoration; any other
			// or missing type is read as a block.
			if (deco.GetAttribute("type") == "prefab")
			{
				_bd.m_DecoPrefabs.Add(new BiomePrefabDecoration(deco.GetAttribute("name"), Utils.ParseFloat(deco.GetAttribute("prob"))));
			}
			else
			{
				_bd.m_DecoBlocks.Add(blockDecoration(deco, _instantiateReferences));
			}
		}
		foreach (XmlElement sub in _element.SelectNodes("subbiome"))
		{
			// A sub-biome copies the parent's id, name and colour but not its radiation, and is
			// kept only in the parent's list, never in the lookup maps. fillBiome calls itself on
			// it, so sub-biomes can nest.
			BiomeDefinition subBiome = new BiomeDefinition(_bd.m_Id, _bd.m_sBiomeName, _bd.m_uiColor);
			subBiome.prob = Utils.ParseFloat(sub.GetAttribute("prob"));
			subBiome.freq = Utils.ParseFloat(sub.GetAttribute("freq"));
			fillBiome(subBiome, sub, _instantiateReferences);
			_bd.subbiomes.Add(subBiome);
		}
	}

	private BiomeBlockDecoration blockDecoration(XmlElement _element, bool _instantiateReferences)
	{
		string name = _element.GetAttribute("blockname");
		// A missing prob becomes 1, so the decoration always applies.
		float prob = _element.HasAttribute("prob") ? Utils.ParseFloat(_element.GetAttribute("prob")) : 1f;
		int rotateMax = _element.HasAttribute("rotatemax") ? int.Parse(_element.GetAttribute("rotatemax")) : 0;
		return new BiomeBlockDecoration(name, prob, 0f, blockValue(name, _instantiateReferences), rotateMax);
	}

	private BlockValue blockValue(string _name, bool _instantiateReferences)
	{
		return _instantiateReferences ? GetBlockValueForName(_name) : BlockValue.Air;
	}

	private static uint parseColor(string _hex)
	{
		// For example, "0xFF8000" is cut to "FF8000" and read as 16744448.
		return Convert.ToUInt32(_hex.StartsWith("0x") ? _hex.Substring(2) : _hex, 16);
	}
}
