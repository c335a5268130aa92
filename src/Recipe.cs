/*
 * How to make an item: the item and count made, the ingredients, where (workstation, e.g.
 * "campfire", empty for the backpack) and with which tool, how long it takes and the experience
 * it gives. A wildcard forge recipe takes any material of the item's forge category.
 */
using System.Collections.Generic;
using System.IO;

public class Recipe
{
	public int itemValueType;

	public int count = 1;

	public List<ItemStack> ingredients = new List<ItemStack>();

	public string craftingArea = string.Empty;

	public int craftingToolType;

	public float craftingTime = 1f;

	public int craftExpGain;

	public int unlockExpGain;

	public bool scrapable;

	public string tooltip;

	public bool wildcardForgeCategory;

	public bool wildcardCampfireCategory;

	public bool materialBasedRecipe;

	public string GetName()
	{
		ItemClass itemClass = ItemClass.GetForId(this.itemValueType);
		return (itemClass != null) ? itemClass.GetItemName() : string.Empty;
	}

	public string GetIcon()
	{
		ItemClass itemClass = ItemClass.GetForId(this.itemValueType);
		return (itemClass != null) ? itemClass.GetIconName() : string.Empty;
	}

	public void AddIngredient(ItemValue _itemValue, int _count)
	{
		this.ingredients.Add(new ItemStack(_itemValue, _count));
	}

	/// <summary>
	/// The ingredients with those of the same type added up into one stack each.
	/// </summary>
	public List<ItemStack> GetIngredientsSummedUp()
	{
		List<ItemStack> result = new List<ItemStack>();
		foreach (ItemStack ingredient in this.ingredients)
		{
			ItemStack same = result.Find((ItemStack _s) => _s.itemValue.type == ingredient.itemValue.type);
			if (same != null)
			{
				same.count += ingredient.count;
			}
			else
			{
				result.Add(new ItemStack(ingredient.itemValue.Clone(), ingredient.count));
			}
		}
		return result;
	}

	/// <summary>
	/// Whether every given item is one of the ingredients.
	/// </summary>
	public bool ContainsIngredients(ItemValue[] _itemValues)
	{
		foreach (ItemValue itemValue in _itemValues)
		{
			if (!this.ingredients.Exists((ItemStack _s) => _s.itemValue.type == itemValue.type))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Whether the items (with their counts) hold all ingredients once.
	/// </summary>
	public bool CanBeCraftedWith(Dictionary<ItemValue, int> _items)
	{
		foreach (ItemStack ingredient in this.GetIngredientsSummedUp())
		{
			int have = 0;
			foreach (KeyValuePair<ItemValue, int> pair in _items)
			{
				if (pair.Key.type == ingredient.itemValue.type)
				{
					have += pair.Value;
				}
			}
			if (have < ingredient.count)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// How often the recipe can be made from the stacks.
	/// </summary>
	public int CanCraft(ItemStack[] _stacks)
	{
		return this.RemoveRecipeFromItemStack(ItemStack.Clone(_stacks), -1);
	}

	/// <summary>
	/// Takes the ingredients out of the stacks as often as they suffice, at most _max times (-1:
	/// no limit), and returns how often that was.
	/// </summary>
	public int RemoveRecipeFromItemStack(ItemStack[] _stacks, int _max = 1)
	{
		List<ItemStack> needed = this.GetIngredientsSummedUp();
		if (needed.Count == 0)
		{
			return 0;
		}
		int times = int.MaxValue;
		foreach (ItemStack ingredient in needed)
		{
			int have = 0;
			foreach (ItemStack stack in _stacks)
			{
				if (stack != null && !stack.IsEmpty() && stack.itemValue.type == ingredient.itemValue.type)
				{
					have += stack.count;
				}
			}
			times = Utils.FastMin(times, have / Utils.FastMax(ingredient.count, 1));
		}
		if (_max >= 0)
		{
			times = Utils.FastMin(times, _max);
		}
		foreach (ItemStack ingredient in needed)
		{
			int left = ingredient.count * times;
			for (int i = 0; i < _stacks.Length && left > 0; i++)
			{
				ItemStack stack = _stacks[i];
				if (stack != null && !stack.IsEmpty() && stack.itemValue.type == ingredient.itemValue.type)
				{
					int take = Utils.FastMin(left, stack.count);
					stack.count -= take;
					left -= take;
					if (stack.count == 0)
					{
						_stacks[i] = ItemStack.Empty.Clone();
					}
				}
			}
		}
		return times;
	}

	/// <summary>
	/// The same recipe: same item, count, workstation and tool, and with _bIngredients the same
	/// ingredients too.
	/// </summary>
	public bool Equals(Recipe _other, bool _bIngredients)
	{
		if (_other == null || _other.itemValueType != this.itemValueType || _other.count != this.count || _other.craftingArea != this.craftingArea || _other.craftingToolType != this.craftingToolType || _other.wildcardForgeCategory != this.wildcardForgeCategory)
		{
			return false;
		}
		if (!_bIngredients)
		{
			return true;
		}
		if (_other.ingredients.Count != this.ingredients.Count)
		{
			return false;
		}
		for (int i = 0; i < this.ingredients.Count; i++)
		{
			if (_other.ingredients[i].itemValue.type != this.ingredients[i].itemValue.type || _other.ingredients[i].count != this.ingredients[i].count)
			{
				return false;
			}
		}
		return true;
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(this.itemValueType);
		_bw.Write(this.count);
		_bw.Write(this.craftingArea ?? string.Empty);
		_bw.Write(this.craftingToolType);
		_bw.Write(this.craftingTime);
		_bw.Write(this.craftExpGain);
		_bw.Write(this.scrapable);
		_bw.Write(this.wildcardForgeCategory);
		_bw.Write(this.wildcardCampfireCategory);
		_bw.Write(this.materialBasedRecipe);
		_bw.Write(this.ingredients.Count);
		foreach (ItemStack ingredient in this.ingredients)
		{
			ingredient.Write(_bw);
		}
	}

	public void Read(BinaryReader _br)
	{
		this.itemValueType = _br.ReadInt32();
		this.count = _br.ReadInt32();
		this.craftingArea = _br.ReadString();
		this.craftingToolType = _br.ReadInt32();
		this.craftingTime = _br.ReadSingle();
		this.craftExpGain = _br.ReadInt32();
		this.scrapable = _br.ReadBoolean();
		this.wildcardForgeCategory = _br.ReadBoolean();
		this.wildcardCampfireCategory = _br.ReadBoolean();
		this.materialBasedRecipe = _br.ReadBoolean();
		int n = _br.ReadInt32();
		this.ingredients = new List<ItemStack>(n);
		for (int i = 0; i < n; i++)
		{
			ItemStack ingredient = new ItemStack();
			ingredient.Read(_br);
			this.ingredients.Add(ingredient);
		}
	}

	public override string ToString()
	{
		return this.GetName() + " x" + this.count;
	}
}
