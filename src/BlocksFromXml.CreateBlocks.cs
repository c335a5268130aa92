/*
 * Reads blocks.xml into Block.list:
 *   <blocks> <block id="1" name="stone"> <property name="Material" value="stone"/>
 *     <property name="Class" value="SecureLoot"/> ... </block> </blocks>
 * Class picks the Block kind ("Block" + value); the other properties are read by Block.Init. With
 * _bKeepXmlElements each block's element is kept in BlockIdToXmlElement.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public partial class BlocksFromXml
{
	/// <summary>
	/// On any error it logs the message and stack trace and returns false instead of throwing.
	/// Blocks added before the error stay in Block.list, since nothing here takes them back.
	/// </summary>
	public static bool CreateBlocks(XmlFile _xmlFile, bool _bKeepXmlElements)
	{
		try
		{
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <blocks> found!");
			}
			// Replaced on every call, so the map only ever holds elements from the latest file, or
			// is null when they are not kept.
			BlocksFromXml.BlockIdToXmlElement = _bKeepXmlElements ? new Dictionary<int, XmlElement>() : null;
			foreach (XmlNode node in root.ChildNodes)
			{
				// Comments, text and elements other than block are skipped.
				if (node.NodeType != XmlNodeType.Element || node.Name != "block")
				{
					continue;
				}
				XmlElement element = (XmlElement)node;
				// A missing or non-numeric id makes int.Parse throw, which ends up in the catch
				// below.
				int id = int.Parse(element.GetAttribute("id"));
				string name = element.GetAttribute("name");
				// Both the id and the name must be new. The check runs before AddBlock, so a
				// duplicate never overwrites an earlier block.
				if (id < 0 || id >= Block.ItemsStartHere || Block.list[id] != null || Block.GetBlockByName(name) != null)
				{
					throw new Exception("Block id " + id + " (" + name + ") is out of range or used twice");
				}
				DynamicProperties props = DynamicProperties.Parse(element);
				string className = props.GetString("Class", string.Empty);
				// For example, Class="SecureLoot" looks up type BlockSecureLoot. With no Class the
				// name is just "Block", the base kind.
				Type type = Type.GetType("Block" + className);
				if (type == null || !typeof(Block).IsAssignableFrom(type))
				{
					throw new Exception("Block " + name + ": unknown class " + className);
				}
				Block block = (Block)Activator.CreateInstance(type);
				// Properties are assigned before Init, because Init overrides such as
				// BlockSpawnEntity's and BlockVendingMachine's read them.
				block.Properties = props;
				Block.AddBlock(block, id, name);
				block.Init();
				if (_bKeepXmlElements)
				{
					BlocksFromXml.BlockIdToXmlElement[id] = element;
				}
			}
			// Air must be defined, because BlockValue.Air has type 0 and code indexes Block.list
			// by type.
			if (Block.list[0] == null)
			{
				throw new Exception("Block 0 (air) is missing");
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for blocks: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}
}
