/*
 * One row of a skill's effect list. It shows either a stat effect with its current value, or a
 * recipe the skill unlocks, or nothing. Setting Effect or Recipe picks the row's kind and marks it
 * dirty. Update then refreshes the bindings once, and GetBindingValue formats the label and picks
 * its color from the static XUiC_SkillList.SelectedSkill. Localized effect names come from a
 * static cache that all rows share.
 */
using System;
using System.Collections.Generic;

public class XUiC_SkillAttributeEntry : XUiController
{
	private enum AttributeType
	{
		Unset,
		Attribute,
		Recipe
	}

	private Skill.Effect effect;

	private Skill.LockedRecipe recipe;

	private bool isDirty;

	private string unlockedLabelColor = "ui_denied";

	private string lockedLabelColor = "search_container_open";

	private AttributeType attributeType = AttributeType.Attribute;

	/// <summary>
	/// Every entry's Init fills this cache, and each later entry overwrites it with the same
	/// localized strings.
	/// </summary>
	public static Dictionary<Skill.Effects, string> AttributeNameCache = new Dictionary<Skill.Effects, string>();

	public Skill.Effect Effect
	{
		get
		{
			return effect;
		}
		set
		{
			effect = value;
			attributeType = AttributeType.Attribute;
			isDirty = true;
		}
	}

	public Skill.LockedRecipe Recipe
	{
		get
		{
			return recipe;
		}
		set
		{
			recipe = value;
			attributeType = AttributeType.Recipe;
			isDirty = true;
		}
	}

	public void ClearEntry()
	{
		effect = null;
		attributeType = AttributeType.Unset;
		isDirty = true;
	}

	public override void Init()
	{
		base.Init();
		for (int i = 0; i < 41; i++)
		{
			// Keys are the Skill.Effects values cast from 0 through 40, each localized under
			// "AttributeName_" followed by that value's text.
			AttributeNameCache[(Skill.Effects)i] = Localization.Get($"AttributeName_{(Skill.Effects)i}");
		}
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		switch (binding.FieldName)
		{
		case "hasEffect":
			value = (attributeType != AttributeType.Unset).ToString();
			return true;
		case "label":
			if (attributeType == AttributeType.Attribute)
			{
				if (effect != null)
				{
					float pValue = 1f;
					// The modifier is applied at the skill's level plus its progress into that
					// level, starting from 1, so pValue comes back relative to one.
					Skill.IModifier modifier = effect.ModifyValue(effect.Parent.Level + effect.Parent.PercentThisLevel, ref pValue);
					// Enum.Parse throws if the effect name is not a Skill.Effects name (case is
					// ignored), and the cache must already hold the parsed value.
					string arg = AttributeNameCache[(Skill.Effects)Enum.Parse(typeof(Skill.Effects), effect.Name, ignoreCase: true)];
					if (modifier is Skill.Multiplication)
					{
						// Shown as a percent change: a factor of 1.25 becomes "+25%" and 0.8
						// becomes "-20%".
						pValue -= 1f;
						pValue *= 100f;
						value = $"{arg}: {((pValue < 0f) ? pValue.ToString("0.#") : ("+" + pValue.ToString("0.#")))}%";
					}
					else if (modifier is Skill.Division)
					{
						pValue -= 1f;
						pValue *= 100f;
						value = $"{arg}: {pValue.ToString("0.#")}%";
					}
					else if (modifier is Skill.Addition)
					{
						bool asPercent = false;
						pValue -= 1f;
						// Results below one are shown as percentages: 1.25 becomes 0.25, then
						// "+25%"; 6 becomes "+5" with no percent sign.
						if (pValue < 1f)
						{
							pValue *= 100f;
							asPercent = true;
						}
						value = $"{arg}: +{pValue.ToString("0.#")}{(asPercent ? "%" : string.Empty)}";
					}
					else if (modifier is Skill.Subtraction)
					{
						bool asPercent = false;
						pValue -= 1f;
						// Only results strictly between -1 and 1 become percentages: 0.8 gives
						// "-20%", while 6 gives "5".
						if (pValue < 1f && pValue > -1f)
						{
							pValue *= 100f;
							asPercent = true;
						}
						value = $"{arg}: {pValue.ToString("0.#")}{(asPercent ? "%" : string.Empty)}";
					}
					else if (modifier is Skill.SetValue)
					{
						value = $"{arg}: {pValue.ToString("0.#")}";
					}
					else
					{
						value = $"{arg}: {Localization.Get("xuiUnknown")}";
					}
				}
				else
				{
					value = string.Empty;
				}
			}
			else if (attributeType == AttributeType.Recipe)
			{
				value = $"{Localization.Get("xuiUnlock")}: {Localization.Get(recipe.Name)}";
			}
			else
			{
				value = string.Empty;
			}
			return true;
		case "labelColor":
			if (attributeType != AttributeType.Unset)
			{
				if (XUiC_SkillList.SelectedSkill != null)
				{
					// A row uses the unlocked color only when the list has a selected skill and
					// that skill is not locked.
					value = ((!XUiC_SkillList.SelectedSkill.IsLocked) ? unlockedLabelColor : lockedLabelColor);
				}
				else
				{
					value = lockedLabelColor;
				}
			}
			else
			{
				value = lockedLabelColor;
			}
			return true;
		}
		return false;
	}

	private void HandleCountChanged(XUiController _sender, OnCountChangedEventArgs _e)
	{
		isDirty = true;
	}

	public override void Update(float _dt)
	{
		if (isDirty)
		{
			RefreshBindings(isDirty);
			isDirty = false;
		}
		base.Update(_dt);
	}
}
