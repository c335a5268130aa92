/*
 * Drives a recipe editor: the list shows every recipe without a crafting area, plus a yellow
 * placeholder row at the top for creating a new recipe. Picking a row loads that recipe into two
 * inventory grids (ingredients and crafted result) and three text inputs. Edits made in the grids
 * come back through the grid change listener: rows with changes turn red, and dropping an item
 * into the result grid gives the placeholder a real recipe. The save button writes the current
 * inputs back, re-registers the recipes with CraftingManager, writes Recipes.xml and turns the
 * rows white again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiListEditableRecipes : NGuiList, INGuiButtonOnClick, IInvGridChangedListener
{
	/// <summary>
	/// Looks up the grids, the save button handler and the three inputs from the assigned
	/// transforms; any transform or component left unset is skipped and its field stays null.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (this.InvGridCraftingGrid != null)
		{
			this.ingredientGrid = this.InvGridCraftingGrid.GetComponent<NGuiInvGrid>();
			this.ingredientGrid.AddChangeListener(this);
		}
		if (this.InvGridCraftedItemGrid != null)
		{
			this.resultGrid = this.InvGridCraftedItemGrid.GetComponent<NGuiInvGrid>();
			this.resultGrid.AddChangeListener(this);
		}
		if (this.BtnSave != null)
		{
			if (this.BtnSave.GetComponent<NGuiButtonOnClickHandler>() != null)
			{
				this.BtnSave.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
			}
		}
		if (this.edtCraftTime != null)
		{
			if (this.edtCraftTime.GetComponent<UIInput>() != null)
			{
				this.inputCraftTime = this.edtCraftTime.GetComponent<UIInput>();
			}
		}
		if (this.edtLearnExp != null)
		{
			if (this.edtLearnExp.GetComponent<UIInput>() != null)
			{
				this.inputLearnExp = this.edtLearnExp.GetComponent<UIInput>();
			}
		}
		if (this.edtCraftExp != null)
		{
			if (this.edtCraftExp.GetComponent<UIInput>() != null)
			{
				this.inputCraftExp = this.edtCraftExp.GetComponent<UIInput>();
			}
		}
	}

	/// <summary>
	/// Builds the row list only on the first enable, so edits kept in listItems survive the panel
	/// being hidden and shown again; a recipe whose craftingArea is null or empty gets a row, and
	/// any other is skipped.
	/// </summary>
	protected void OnEnable()
	{
		if (this.listItems != null)
		{
			return;
		}
		Recipe[] allRecipes = CraftingManager.GetAllRecipes();
		this.listItems = new List<NGuiListItem>();
		foreach (Recipe recipe in allRecipes)
		{
			if (recipe.craftingArea != null)
			{
				if (recipe.craftingArea.Length != 0)
				{
					continue;
				}
			}
			NGuiListItem nguiListItem = new NGuiListItem(recipe.GetName(), Color.white);
			nguiListItem.userData = recipe;
			this.listItems.Add(nguiListItem);
		}
		this.UpdateListContent();
	}

	protected void OnDisable()
	{
	}

	/// <summary>
	/// Refreshes row text from each recipe's name, keeps one placeholder first, sorts the recipes
	/// by name and selects the selected recipe's row again after the sort.
	/// </summary>
	private void UpdateListContent()
	{
		foreach (NGuiListItem nguiListItem in this.listItems)
		{
			if (nguiListItem.userData != null)
			{
				nguiListItem.text = ((Recipe)nguiListItem.userData).GetName();
			}
		}
		// If the first row now holds a recipe (for example, the placeholder was just turned into a
		// recipe in OnGridChanged), a fresh placeholder with null userData is inserted; the sort
		// below keeps every null-userData row ahead of the recipes.
		if (this.listItems[0].userData != null)
		{
			this.listItems.Insert(0, new NGuiListItem("creative_new_recipe", Color.yellow));
		}
		this.listItems.Sort(delegate(NGuiListItem a, NGuiListItem b)
		{
			if (a.userData == null)
			{
				return (b.userData == null) ? 0 : -1;
			}
			if (b.userData == null)
			{
				return 1;
			}
			return a.text.CompareTo(b.text);
		});
		this.SetContent(this.listItems.ToArray());
		int i = 0;
		// Finds the row whose userData is the selected recipe, so its new position after sorting
		// becomes selectedIdx; with no selected recipe nothing is selected.
		while (this.selectedRecipe != null)
		{
			if (i >= this.listItems.Count)
			{
				return;
			}
			if (this.listItems[i].userData == this.selectedRecipe)
			{
				this.selectedIdx = i;
				base.Select(this.selectedIdx);
				return;
			}
			i++;
		}
	}

	/// <summary>
	/// Copies the grid and input contents into the selected recipe; index 0 is the placeholder row
	/// and -1 means no selection, so neither is written.
	/// </summary>
	private void ApplyRecipeEdits()
	{
		if (this.selectedIdx <= 0)
		{
			return;
		}
		if (this.selectedRecipe == null)
		{
			return;
		}
		this.selectedRecipe.ingredients.Clear();
		CraftingGrid craftingGrid = new CraftingGrid(this.ingredientGrid.GetItemStack(), this.ingredientGrid.col, this.ingredientGrid.row);
		int slotIdx = 0;
		int ingredientIdx = 0;
		foreach (ItemStack itemStack in this.ingredientGrid.GetItemStack())
		{
			if (!itemStack.IsEmpty())
			{
				Vector2i vector2i = craftingGrid.IdxToGridPos(slotIdx);
				if (ingredientIdx < this.selectedRecipe.ingredients.Count)
				{
					this.selectedRecipe.ingredients[ingredientIdx] = itemStack;
					ingredientIdx++;
				}
				else
				{
					this.selectedRecipe.ingredients.Add(itemStack);
				}
			}
			slotIdx++;
		}
		// Empty inputs or text that fails to parse leave the recipe's current value unchanged; the
		// two experience values are parsed as floats and truncated to int, so "20.9" stores 20.
		if (this.inputCraftTime.value.Length > 0)
		{
			float parsed;
			if (Utils.TryParseFloat(this.inputCraftTime.value, out parsed))
			{
				this.selectedRecipe.craftingTime = parsed;
			}
		}
		if (this.inputLearnExp.value.Length > 0)
		{
			float parsed;
			if (Utils.TryParseFloat(this.inputLearnExp.value, out parsed))
			{
				this.selectedRecipe.unlockExpGain = (int)parsed;
			}
		}
		if (this.inputCraftExp.value.Length > 0)
		{
			float parsed;
			if (Utils.TryParseFloat(this.inputCraftExp.value, out parsed))
			{
				this.selectedRecipe.craftExpGain = (int)parsed;
			}
		}
	}

	/// <summary>
	/// Fills the editors for the picked row: the placeholder row gets default values (1, 20, 1) and
	/// empty grids, and a recipe row gets cloned ingredient stacks and one result stack of the
	/// recipe's item type and count.
	/// </summary>
	protected override void OnSelected(int _idx, string _text)
	{
		if (this.ingredientGrid == null)
		{
			return;
		}
		if (this.resultGrid == null)
		{
			return;
		}
		if (_idx < 0 || _idx >= this.content.Length)
		{
			return;
		}
		this.selectedIdx = _idx;
		this.selectedRecipe = (Recipe)this.content[this.selectedIdx].userData;
		this.ingredientGrid.ClearItemStack();
		this.resultGrid.ClearItemStack();
		if (this.content[this.selectedIdx].userData == null)
		{
			this.inputCraftTime.value = this.defaultCraftTime.ToString();
			this.inputLearnExp.value = this.defaultLearnExp.ToString();
			this.inputCraftExp.value = this.defaultCraftExp.ToString();
		}
		else
		{
			int ingredientCount = 0;
			using (List<ItemStack>.Enumerator enumerator = ((Recipe)this.content[this.selectedIdx].userData).ingredients.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ItemStack itemStack = enumerator.Current;
					// Clones are added, so moving stacks around in the grid does not change the
					// recipe's own ItemStack objects until the edits are applied; the grids are
					// refreshed once at the end.
					this.ingredientGrid.AddItemStackNoUpdate(itemStack.Clone());
					ingredientCount++;
				}
			}
			this.resultGrid.SetContent(new ItemStack[]
			{
				new ItemStack(new ItemValue(this.selectedRecipe.itemValueType, false), this.selectedRecipe.count)
			});
			this.inputCraftTime.value = this.selectedRecipe.craftingTime.ToString();
			this.inputLearnExp.value = this.selectedRecipe.unlockExpGain.ToString();
			this.inputCraftExp.value = this.selectedRecipe.craftExpGain.ToString();
		}
		this.ingredientGrid.UpdateContent();
		this.resultGrid.UpdateContent();
	}

	public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		this.OnGridChanged(_invGrid);
	}

	public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, ItemStack _itemStack)
	{
		this.OnGridChanged(_invGrid);
	}

	/// <summary>
	/// Shared handler for additions and removals in either grid.
	/// </summary>
	private void OnGridChanged(NGuiInvGrid _invGrid)
	{
		if (this.selectedIdx < 0)
		{
			return;
		}
		if (this.ingredientGrid == null || this.resultGrid == null)
		{
			return;
		}
		if (_invGrid == this.ingredientGrid)
		{
			// A change in the ingredient grid only marks the row red as unsaved; the ingredients
			// themselves are read from the grid later, on save.
			this.content[this.selectedIdx].color = Color.red;
			this.content[this.selectedIdx].uiLabel.color = this.content[this.selectedIdx].color;
		}
		if (_invGrid == this.resultGrid)
		{
			// Only the first slot of the result grid counts; emptying it changes nothing, while
			// placing an item sets the recipe's output type and count.
			ItemStack itemStack = this.resultGrid.GetItemStack()[0];
			if (!itemStack.IsEmpty())
			{
				Recipe recipe = null;
				// On the placeholder row a new Recipe is attached to listItems[0];
				// UpdateListContent then adds a new placeholder, sorts the new recipe in by name
				// and moves selectedIdx to its row.
				if (this.selectedIdx == 0)
				{
					recipe = new Recipe();
					this.listItems[0].userData = recipe;
				}
				else
				{
					recipe = (Recipe)this.content[this.selectedIdx].userData;
				}
				this.selectedRecipe = recipe;
				recipe.itemValueType = itemStack.itemValue.type;
				recipe.count = itemStack.count;
				this.content[this.selectedIdx].color = Color.red;
				this.UpdateListContent();
			}
		}
	}

	/// <summary>
	/// Save handler: applies the open edits first so the selected recipe is current, then rebuilds
	/// the registered recipes from the rows.
	/// </summary>
	public void NGuiButtonOnClick(Transform _t)
	{
		this.ApplyRecipeEdits();
		CraftingManager.ClearAllGeneralRecipes();
		foreach (NGuiListItem nguiListItem in this.content)
		{
			if (nguiListItem.userData != null)
			{
				Recipe recipe = (Recipe)nguiListItem.userData;
				if (recipe != null)
				{
					// Rows with no ingredients are only registered when wildcardForgeCategory is
					// set, so a recipe with just a result is left out of the save.
					if (recipe.ingredients.Count != 0 || recipe.wildcardForgeCategory)
					{
						// Logs a recipe as a duplicate when another, different registered recipe
						// matches it on area, tool, time, both experience values, name and every
						// ingredient by position; the recipe is still added afterwards.
						foreach (Recipe existingRecipe in CraftingManager.GetAllRecipes())
						{
							if (!existingRecipe.Equals(recipe, true))
							{
								if (recipe.ingredients.Count == existingRecipe.ingredients.Count)
								{
									if (!object.ReferenceEquals(recipe, existingRecipe))
									{
										if (recipe.craftingArea == existingRecipe.craftingArea)
										{
											if (recipe.craftingToolType == existingRecipe.craftingToolType)
											{
												if (recipe.craftingTime == existingRecipe.craftingTime)
												{
													if (recipe.unlockExpGain == existingRecipe.unlockExpGain)
													{
														if (recipe.craftExpGain == existingRecipe.craftExpGain)
														{
															if (recipe.GetName() == existingRecipe.GetName())
															{
																bool sameIngredients = true;
																for (int j = 0; j < existingRecipe.ingredients.Count; j++)
																{
																	if (!recipe.ingredients[j].Equals(existingRecipe.ingredients[j]))
																	{
																		sameIngredients = false;
																		break;
																	}
																}
																if (sameIngredients)
																{
																	Log.Error("A recipe for " + recipe.GetName() + " already exists with name " + existingRecipe.GetName());
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
						CraftingManager.AddRecipe(recipe);
					}
				}
			}
		}
		bool saved = RecipesFromXml.SaveRecipes(Utils.GetGameDir("Data") + "/Recipes.xml");
		// After saving, every recipe row goes back to white to show that no changes are pending.
		List<NGuiListItem>.Enumerator enumerator = this.listItems.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				NGuiListItem nguiListItem = enumerator.Current;
				if (nguiListItem.userData != null)
				{
					nguiListItem.color = Color.white;
					nguiListItem.uiLabel.color = nguiListItem.color;
				}
			}
		}
		finally
		{
			enumerator.Dispose();
		}
	}

	public Transform InvGridCraftingGrid;

	public Transform InvGridCraftedItemGrid;

	public Transform BtnSave;

	public Transform edtCraftTime;

	public Transform edtLearnExp;

	public Transform edtCraftExp;

	private UIInput inputCraftTime;

	private UIInput inputLearnExp;

	private UIInput inputCraftExp;

	private NGuiInvGrid ingredientGrid;

	private NGuiInvGrid resultGrid;

	private List<NGuiListItem> listItems;

	private Recipe selectedRecipe;

	private int selectedIdx = -1;

	private int defaultCraftTime = 1;

	private int defaultLearnExp = 20;

	private int defaultCraftExp = 1;

	private const string sNewRicipeText = "<new item>";
}
