/*
 * Binds one Recipe to a row of child views and answers their string-keyed bindings. Init finds the
 * children by lowercased ID and caches them. Assigning Recipe checks its crafting area against the
 * owning RecipeList's areas to set IsCurrentWorkstation, then refreshes the bindings.
 * GetBindingValue turns each bound field into a string, writing colours as "r,g,b,a". Hover and
 * selection recolour the background sprite, and Update clears a hover that the UI camera no longer
 * reports; RecipeList must be set before Recipe, because the setter reads its crafting areas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class XUiC_RecipeEntry : XUiC_SelectableEntry
{
	/// <summary>
	/// A null recipe marks an empty row, and every binding has a fallback for that case.
	/// </summary>
	private Recipe recipe;

	/// <summary>
	/// Set by OnHovered and read by Update, which clears the hover once the pointer has left.
	/// </summary>
	private bool bIsHovered;

	private bool bDirty;

	private bool hasIngredients;

	private XUiV_Label labelName;

	private XUiV_Sprite spriteMissingMaterials;

	private XUiV_Sprite spriteIsFavorite;

	private XUiV_Sprite spriteMissingCrafting;

	private XUiV_Sprite spriteBackground;

	public XUiC_RecipeList RecipeList;

	private bool isCurrentWorkstation;

	/// <summary>
	/// Both maps are static, built on first use and then shared by every entry.
	/// </summary>
	private static Dictionary<string, int> craftingAreaMap;

	private static Dictionary<string, int> bindingFieldMap;

	/// <summary>
	/// The setter refreshes bindings at once, so "hasingredients" and "namecolor" pick up the new
	/// value without a separate Refresh call.
	/// </summary>
	public bool HasIngredients
	{
		get
		{
			return this.hasIngredients;
		}
		set
		{
			this.hasIngredients = value;
			this.RefreshBindings(false);
		}
	}

	public bool IsCurrentWorkstation
	{
		get
		{
			return this.isCurrentWorkstation;
		}
		private set
		{
			this.isCurrentWorkstation = value;
		}
	}

	public Recipe Recipe
	{
		get
		{
			return this.recipe;
		}
		set
		{
			this.recipe = value;
			this.bDirty = true;
			// Reset before the scan so a match from the previous recipe does not carry over; a
			// null recipe leaves it false.
			this.IsCurrentWorkstation = false;
			if (this.recipe != null)
			{
				// A linear scan for an equal area string that stops at the first hit. For example,
				// areas ["workbench","campfire"] and a recipe area of "campfire" give true at i =
				// 1.
				for (int i = 0; i < this.RecipeList.craftingArea.Length; i++)
				{
					if (this.RecipeList.craftingArea[i] == this.recipe.craftingArea)
					{
						this.IsCurrentWorkstation = true;
						break;
					}
				}
			}
			this.RefreshBindings(false);
			// A selected row keeps its white highlight; any other row goes back to the base grey
			// of 64, which also drops a hover grey left from the last recipe.
			if (!this.Selected)
			{
				this.spriteBackground.Color = new Color32(64, 64, 64, byte.MaxValue);
			}
		}
	}

	/// <summary>
	/// A selected row gets a white tint and a box frame, an unselected one the base grey and an
	/// empty sprite. The null check covers calls that come before Init has found the background.
	/// </summary>
	protected override void SelectedChanged(bool isSelected)
	{
		if (this.spriteBackground != null)
		{
			this.spriteBackground.Color = ((!isSelected) ? new Color32(64, 64, 64, byte.MaxValue) : new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
			this.spriteBackground.SpriteName = ((!isSelected) ? "menu_empty" : "me_selected_boxframe");
		}
	}

	public override void Init()
	{
		base.Init();
		// IDs are compared in lower case, so their letter case in the layout does not matter. The
		// "as" casts leave a field null when the view is of another type, and unmatched children
		// are ignored.
		for (int i = 0; i < this.children.Count; i++)
		{
			XUiView viewComponent = this.children[i].ViewComponent;
			if (viewComponent.ID.ToLower() == "recipe_name")
			{
				this.labelName = (viewComponent as XUiV_Label);
			}
			else if (viewComponent.ID.ToLower() == "recipe_isfavorite")
			{
				this.spriteIsFavorite = (viewComponent as XUiV_Sprite);
			}
			else if (viewComponent.ID.ToLower() == "recipe_missing_materials")
			{
				this.spriteMissingMaterials = (viewComponent as XUiV_Sprite);
			}
			else if (viewComponent.ID.ToLower() == "recipe_missing_crafting")
			{
				this.spriteMissingCrafting = (viewComponent as XUiV_Sprite);
			}
			else if (viewComponent.ID.ToLower() == "background")
			{
				this.spriteBackground = (viewComponent as XUiV_Sprite);
			}
		}
		this.bDirty = true;
	}

	protected override void OnHovered(OnHoverEventArgs _e)
	{
		this.bIsHovered = _e.IsOver;
		// Only an unselected row that holds a recipe changes colour. It goes lighter to 96 and
		// plays the sound on entry, and returns to 64 on exit; the base call is always made.
		if (this.spriteBackground != null && this.recipe != null)
		{
			if (!this.Selected)
			{
				if (_e.IsOver)
				{
					this.spriteBackground.Color = new Color32(96, 96, 96, byte.MaxValue);
					Audio.Manager.PlayInsidePlayerHead("Misc/item_hover");
				}
				else
				{
					this.spriteBackground.Color = new Color32(64, 64, 64, byte.MaxValue);
				}
			}
		}
		base.OnHovered(_e);
	}

	public override bool GetBindingValue(ref string value, BindingItem binding)
	{
		string fieldName = binding.FieldName;
		if (fieldName != null)
		{
			Dictionary<string, int> fieldMap;
			// Field names not in the map fall through to return false, leaving value untouched.
			if (XUiC_RecipeEntry.bindingFieldMap == null)
			{
				fieldMap = new Dictionary<string, int>(10);
				fieldMap.Add("recipecount", 0);
				fieldMap.Add("recipename", 1);
				fieldMap.Add("icontopic", 2);
				fieldMap.Add("icontint", 3);
				fieldMap.Add("isfavorite", 4);
				fieldMap.Add("hasunlockedingredients", 5);
				fieldMap.Add("hasingredients", 6);
				fieldMap.Add("namecolor", 7);
				fieldMap.Add("recipe_hasbeencrafted", 8);
				fieldMap.Add("missingcraft", 9);
				XUiC_RecipeEntry.bindingFieldMap = fieldMap;
			}
			int fieldIndex;
			if (XUiC_RecipeEntry.bindingFieldMap.TryGetValue(fieldName, out fieldIndex))
			{
				switch (fieldIndex)
				{
				case 0:
					// bool.ToString gives "True" or "False".
					value = (this.recipe != null).ToString();
					return true;
				case 1:
					value = ((this.recipe == null) ? string.Empty : Localization.Get(this.recipe.GetName(), string.Empty));
					return true;
				case 2:
					value = ((this.recipe == null) ? string.Empty : this.recipe.GetIcon());
					return true;
				case 3:
				{
					// Starts as white and takes the tint of the item class found by the recipe's
					// output item id, if there is one.
					Color32 col = Color.white;
					if (this.recipe != null)
					{
						ItemClass itemClass = ItemClass.GetForId(this.recipe.itemValueType);
						if (itemClass != null)
						{
							col = itemClass.GetIconTint();
						}
					}
					value = string.Format("{0},{1},{2},{3}", new object[]
					{
						col.r,
						col.g,
						col.b,
						col.a
					});
					return true;
				}
				case 4:
					value = ((this.recipe == null) ? "false" : XUiM_Recipes.GetRecipeIsFavorite(this.recipe).ToString());
					return true;
				case 5:
					// True when the recipe belongs to another workstation, or when it belongs here
					// and is unlockable. A here-recipe that is not unlockable gives "False".
					value = ((this.recipe == null) ? "false" : (!this.IsCurrentWorkstation || XUiM_Recipes.GetRecipeIsUnlockable(this.recipe)).ToString());
					return true;
				case 6:
					value = ((this.recipe == null) ? "false" : this.HasIngredients.ToString());
					return true;
				case 7:
					if (this.recipe != null)
					{
						// The base grey of 148 is kept only when ingredients are missing and no
						// "color_cannot_craft" attribute is set. With ingredients,
						// "color_can_craft" is used if present, else white.
						Color32 color = new Color32(148, 148, 148, byte.MaxValue);
						if (this.HasIngredients)
						{
							if (this.CustomAttributes.ContainsKey("color_can_craft"))
							{
								color = Utils.ParseColor32(this.CustomAttributes["color_can_craft"]);
							}
							else
							{
								color = Color.white;
							}
						}
						else if (this.CustomAttributes.ContainsKey("color_cannot_craft"))
						{
							color = Utils.ParseColor32(this.CustomAttributes["color_cannot_craft"]);
						}
						value = string.Format("{0},{1},{2},{3}", new object[]
						{
							color.r,
							color.g,
							color.b,
							color.a
						});
					}
					else
					{
						value = "255,255,255,255";
					}
					return true;
				case 8:
				{
					if (this.recipe != null)
					{
						// Recipes that are not unlocked are drawn grey, unlocked ones white.
						Color32 color = (!XUiM_Recipes.GetRecipeIsUnlocked(this.recipe)) ? Color.gray : Color.white;
						value = string.Format("{0},{1},{2},{3}", new object[]
						{
							color.r,
							color.g,
							color.b,
							color.a
						});
					}
					else
					{
						value = "255,255,255,255";
					}
					return true;
				}
				case 9:
				{
					if (this.recipe != null)
					{
						// A recipe for another station shows that station's icon, and an unknown
						// or null area gives "icon_empty". At this station, lock types are tested
						// in the order skill, item, quest.
						if (!this.IsCurrentWorkstation)
						{
							string craftingArea = this.recipe.craftingArea;
							if (craftingArea != null)
							{
								Dictionary<string, int> areaMap;
								if (XUiC_RecipeEntry.craftingAreaMap == null)
								{
									areaMap = new Dictionary<string, int>(5);
									areaMap.Add("personal", 0);
									areaMap.Add("workbench", 1);
									areaMap.Add("campfire", 2);
									areaMap.Add("forge", 3);
									areaMap.Add("chemistry", 4);
									XUiC_RecipeEntry.craftingAreaMap = areaMap;
								}
								int areaIndex;
								if (XUiC_RecipeEntry.craftingAreaMap.TryGetValue(craftingArea, out areaIndex))
								{
									switch (areaIndex)
									{
									case 0:
										value = "icon_personal";
										return true;
									case 1:
										value = "icon_workbench";
										return true;
									case 2:
										value = "icon_campfire";
										return true;
									case 3:
										value = "icon_forge";
										return true;
									case 4:
										value = "icon_chemistry";
										return true;
									}
								}
							}
							value = "icon_empty";
						}
						else if (XUiM_Recipes.GetRecipeIsUnlockable(this.recipe))
						{
							if (CraftingManager.GetLockedRecipeIsType(this.recipe.GetName(), CraftingManager.RecipeLockTypes.Skill))
							{
								value = "icon_lock_skill";
							}
							else if (CraftingManager.GetLockedRecipeIsType(this.recipe.GetName(), CraftingManager.RecipeLockTypes.Item))
							{
								value = "icon_lock_magazine";
							}
							else if (CraftingManager.GetLockedRecipeIsType(this.recipe.GetName(), CraftingManager.RecipeLockTypes.Quest))
							{
								value = "icon_lock_quest";
							}
						}
						else
						{
							value = "icon_lock_magazine";
						}
					}
					else
					{
						value = "icon_lock_magazine";
					}
					return true;
				}
				}
			}
		}
		return false;
	}

	public override void Update(float _dt)
	{
		base.Update(_dt);
		// Compares NGUI's hovered object with this row's GameObject and sends a synthetic hover
		// exit, which restores the base grey.
		if (this.bIsHovered && UICamera.hoveredObject != this.ViewComponent.UiTransform.gameObject)
		{
			this.OnHovered(new OnHoverEventArgs(false));
		}
	}

	/// <summary>
	/// Marks the row dirty and re-reads every binding. Favourite and unlock states are fetched only
	/// at bind time, so this call is needed to show their changes.
	/// </summary>
	public void Refresh()
	{
		this.bDirty = true;
		this.RefreshBindings(false);
	}
}
