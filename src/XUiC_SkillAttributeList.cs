/*
 * Fills a fixed set of entry rows from the current skill: its effects first, then its locked
 * recipes, in index order. Setting Skill only marks the list dirty. The next Update rebuilds the
 * items, assigns item i to row i and clears the rows past the item count; a null skill clears
 * every row. Items beyond the number of rows are not shown.
 */
using System.Collections.Generic;

public class XUiC_SkillAttributeList : XUiController
{
	private Skill skill;

	private bool isDirty;

	private List<XUiController> entries = new List<XUiController>();

	private List<object> items = new List<object>();

	public Skill Skill
	{
		get
		{
			return skill;
		}
		set
		{
			skill = value;
			isDirty = true;
		}
	}

	public override void Init()
	{
		base.Init();
		XUiController[] childrenByType = GetChildrenByType<XUiC_SkillAttributeEntry>();
		for (int i = 0; i < childrenByType.Length; i++)
		{
			if (childrenByType[i] != null)
			{
				entries.Add(childrenByType[i]);
			}
		}
	}

	public override void Update(float _dt)
	{
		if (isDirty)
		{
			items.Clear();
			if (skill != null)
			{
				foreach (Skill.Effect effect in skill.effects.Values)
				{
					items.Add(effect);
				}
				if (skill.LockedRecipes != null)
				{
					foreach (Skill.LockedRecipe lockedRecipe in skill.LockedRecipes)
					{
						items.Add(lockedRecipe);
					}
				}
				int entryCount = entries.Count;
				int itemCount = items.Count;
				for (int i = 0; i < entryCount; i++)
				{
					if (!(entries[i] is XUiC_SkillAttributeEntry))
					{
						continue;
					}
					// For example, with 5 rows, 3 effects and 1 recipe, rows 0-2 get the effects,
					// row 3 gets the recipe and row 4 is cleared.
					if (i < itemCount)
					{
						if (items[i] is Skill.Effect)
						{
							((XUiC_SkillAttributeEntry)entries[i]).Effect = (Skill.Effect)items[i];
						}
						else if (items[i] is Skill.LockedRecipe)
						{
							((XUiC_SkillAttributeEntry)entries[i]).Recipe = (Skill.LockedRecipe)items[i];
						}
					}
					else
					{
						((XUiC_SkillAttributeEntry)entries[i]).ClearEntry();
					}
				}
			}
			else
			{
				int entryCount = entries.Count;
				for (int j = 0; j < entryCount; j++)
				{
					if (entries[j] is XUiC_SkillAttributeEntry)
					{
						((XUiC_SkillAttributeEntry)entries[j]).ClearEntry();
					}
				}
			}
			isDirty = false;
		}
		base.Update(_dt);
	}
}
