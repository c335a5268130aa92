/*
 * Reads progression.xml:
 *   <progression>
 *     <player max_level="100" exp_to_level="500" experience_multiplier="1.02"
 *             skill_point_cost="1" skill_point_cost_multiplier="1.1" skill_max_level="100"/>
 *     <skills>
 *       <skill name="skillMining" group="mining" title="skillMining" description="skillMiningDesc"
 *              icon=".." max_level="100" default_level="1" passive="false" perk="false" crafting="false">
 *         <requirement level="2" skill="" skill_level="5"/>  (no skill: the player's level)
 *         <effect name="BlockDamage" modifier="Multiplication" base="1" per_level="0.01"/>
 *         <recipe name="forge" level="5"/>
 *       </skill>
 *     </skills>
 *   </progression>
 * Skills are kept in Skills.AllSkills under the hash of their name; the recipes a skill unlocks
 * are locked until then.
 */
using System;
using System.Xml;

public class ProgressionFromXml
{
	/// <summary>
	/// Any exception while reading, including bad integer attributes and unknown effects or
	/// modifiers, is logged and turns into false; whatever was stored before the failure, such as a
	/// cleared or partly filled skill table, stays.
	/// </summary>
	public static bool Load(XmlFile _xmlFile)
	{
		try
		{
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			// Only an empty root is caught here; the root's name is not checked.
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <progression> found!");
			}
			// Cleared before filling so a reload starts from no skills.
			Skills.AllSkills.Clear();
			XmlElement player = root["player"];
			if (player != null)
			{
				// Each missing attribute keeps the value already there.
				Progression.MaxLevel = ProgressionFromXml.intAttribute(player, "max_level", Progression.MaxLevel);
				Skills.BaseExpToLevel = ProgressionFromXml.intAttribute(player, "exp_to_level", Skills.BaseExpToLevel);
				Skills.MaxLevel = ProgressionFromXml.intAttribute(player, "skill_max_level", Skills.MaxLevel);
				Skills.SkillPointCostPerLevel = ProgressionFromXml.intAttribute(player, "skill_point_cost", Skills.SkillPointCostPerLevel);
				if (player.HasAttribute("experience_multiplier"))
				{
					Skills.ExpMultiplier = Utils.ParseFloat(player.GetAttribute("experience_multiplier"));
				}
				if (player.HasAttribute("skill_point_cost_multiplier"))
				{
					Skills.SkillPointCostMultiplier = Utils.ParseFloat(player.GetAttribute("skill_point_cost_multiplier"));
				}
			}
			// GetElementsByTagName finds skill elements at any depth under the root, not only
			// inside skills.
			foreach (XmlNode node in root.GetElementsByTagName("skill"))
			{
				Skill skill = ProgressionFromXml.parseSkill((XmlElement)node);
				// Two skills with the same name share a key, so the later one replaces the
				// earlier.
				Skills.AllSkills[skill.Name.GetHashCode()] = skill;
				if (skill.LockedRecipes != null)
				{
					foreach (Skill.LockedRecipe recipe in skill.LockedRecipes)
					{
						// Every recipe the skill lists is locked here, whatever level it names.
						CraftingManager.LockRecipe(recipe.Name, CraftingManager.RecipeLockTypes.Skill);
					}
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for progression: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error("The XML loading will continue, but the progression will not work as you expected.");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}

	private static Skill parseSkill(XmlElement _element)
	{
		Skill skill = new Skill();
		skill.Name = _element.GetAttribute("name");
		skill.Id = skill.Name.GetHashCode();
		skill.Group = _element.GetAttribute("group");
		// Title and description default to the name and to the name plus Desc.
		skill.TitleKey = _element.HasAttribute("title") ? _element.GetAttribute("title") : skill.Name;
		skill.DescriptionKey = _element.HasAttribute("description") ? _element.GetAttribute("description") : skill.Name + "Desc";
		skill.Icon = _element.GetAttribute("icon");
		// Defaults to Skills.MaxLevel, which the player element set above, so that element must be
		// read before the skills.
		skill.MaxLevel = ProgressionFromXml.intAttribute(_element, "max_level", Skills.MaxLevel);
		skill.DefaultLevel = ProgressionFromXml.intAttribute(_element, "default_level", 0);
		skill.Level = skill.DefaultLevel;
		// Only the exact lowercase text true counts; True or 1 reads as false.
		skill.IsPassive = _element.GetAttribute("passive") == "true";
		skill.IsPerk = _element.GetAttribute("perk") == "true";
		skill.IsCrafting = _element.GetAttribute("crafting") == "true";
		foreach (XmlNode node in _element.ChildNodes)
		{
			XmlElement child = node as XmlElement;
			if (child == null)
			{
				continue;
			}
			switch (child.Name)
			{
				case "requirement":
					Skill.Requirement requirement = new Skill.Requirement();
					requirement.Level = ProgressionFromXml.intAttribute(child, "level", 1);
					requirement.SkillRequired = child.GetAttribute("skill");
					requirement.SkillLevelRequired = ProgressionFromXml.intAttribute(child, "skill_level", 0);
					skill.SkillRequirements.Add(requirement);
					break;
				case "effect":
					Skill.Effect effect = new Skill.Effect();
					effect.Name = child.GetAttribute("name");
					// Checks only that the name is a member of Skill.Effects, case-sensitively; an
					// unknown name throws and aborts the whole load.
					Enum.Parse(typeof(Skill.Effects), effect.Name);
					effect.Parent = skill;
					if (child.HasAttribute("modifier"))
					{
						// The modifier must name a public nested type of Skill that implements
						// IModifier, and Activator then needs a public parameterless constructor
						// on it.
						Type type = typeof(Skill).GetNestedType(child.GetAttribute("modifier"));
						if (type == null || !typeof(Skill.IModifier).IsAssignableFrom(type))
						{
							throw new Exception("Skill " + skill.Name + ": unknown modifier " + child.GetAttribute("modifier"));
						}
						effect.Modifier = (Skill.IModifier)Activator.CreateInstance(type);
					}
					// Missing base or per-level values count as 0.
					effect.BaseValue = child.HasAttribute("base") ? Utils.ParseFloat(child.GetAttribute("base")) : 0f;
					effect.ValuePerLevel = child.HasAttribute("per_level") ? Utils.ParseFloat(child.GetAttribute("per_level")) : 0f;
					// A repeated effect name keeps only the last one.
					skill.effects[effect.Name] = effect;
					break;
				case "recipe":
					// LockedRecipes stays null for a skill with no recipe, which is why Load tests
					// it before locking.
					if (skill.LockedRecipes == null)
					{
						skill.LockedRecipes = new System.Collections.Generic.List<Skill.LockedRecipe>();
					}
					Skill.LockedRecipe recipe = new Skill.LockedRecipe();
					recipe.Name = child.GetAttribute("name");
					recipe.Level = ProgressionFromXml.intAttribute(child, "level", 1);
					skill.LockedRecipes.Add(recipe);
					break;
			}
		}
		skill.RefreshRecipes();
		return skill;
	}

	private static int intAttribute(XmlElement _element, string _name, int _default)
	{
		// Text that is present but not an integer throws FormatException, which Load catches.
		return _element.HasAttribute(_name) ? int.Parse(_element.GetAttribute(_name)) : _default;
	}
}
