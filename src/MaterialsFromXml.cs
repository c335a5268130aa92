/*
 * Reads materials.xml into MaterialBlock.materials:
 *   <materials> <material id="stone"> <property name="Hardness" value="1"/> ... </material> </materials>
 * Properties: Hardness, Mass, StabilityGlue, StepSound, SurfaceCategory, ForgeCategory, Friction,
 * FertileLevel, IsLiquid, IsPlant, IsGroundCover. The material "water" is MaterialBlock.water.
 */
using System;
using System.Xml;

public class MaterialsFromXml
{
	public static bool CreateMaterials(XmlFile _xmlFile)
	{
		try
		{
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <materials> found!");
			}
			MaterialBlock.InitStatic();
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element || node.Name != "material")
				{
					continue;
				}
				XmlElement element = (XmlElement)node;
				string id = element.GetAttribute("id");
				if (id.Length == 0 || MaterialBlock.materials.ContainsKey(id))
				{
					throw new Exception("Material without id or defined twice: '" + id + "'");
				}
				DynamicProperties p = DynamicProperties.Parse(element);
				MaterialBlock material = new MaterialBlock(id);
				material.Hardness = new DataItem<float>(p.GetFloat("Hardness", 1f));
				material.Mass = new DataItem<int>(p.GetInt("Mass", 1));
				material.StabilityGlue = p.GetInt("StabilityGlue", 10);
				if (p.Values["StepSound"] != null)
				{
					material.stepSound = new MaterialBlock.StepSound(p.Values["StepSound"]);
				}
				material.SurfaceCategory = p.Values["SurfaceCategory"];
				material.ForgeCategory = p.Values["ForgeCategory"];
				material.Friction = p.GetFloat("Friction", 1f);
				material.FertileLevel = p.GetInt("FertileLevel", 0);
				material.IsLiquid = p.GetBool("IsLiquid", false);
				material.IsPlant = p.GetBool("IsPlant", false);
				material.IsGroundCover = p.GetBool("IsGroundCover", false);
				MaterialBlock.materials[id] = material;
			}
			MaterialBlock.materials.TryGetValue("water", out MaterialBlock.water);
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for materials: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}
}
