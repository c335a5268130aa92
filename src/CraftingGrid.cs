/*
 * Holds queued crafting jobs and the grid they are crafted from. RecipeQueueItem serialises one
 * job in two ways: a full form, with fields read according to the save version, and a delta form,
 * where time and multiplier are sent as differences from a previous item. CraftingGrid treats the
 * caller's ItemStack array as a cols by rows grid centred on (0,0). It checks whether the slots
 * hold a recipe's ingredients, sums weights per forge category, fills slots from a recipe, and
 * consumes ingredients either by count or, for forge-category wildcard recipes, by weight. The
 * array is kept by reference, so every change lands in the caller's array.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class RecipeQueueItem
{
    public Recipe Recipe;

    public int Multiplier;

    public float CraftingTimeLeft;

    public bool IsCrafting;

    public int AmountToRepair;

    public int Quality;

    /// <summary>
    /// Starts as a copy of ItemValue.None. Write and WriteDelta treat a value equal to None as no
    /// repair item and skip it.
    /// </summary>
    public ItemValue RepairItem = ItemValue.None.Clone();

    /// <summary>
    /// Keeps -1 when Read is given data of version 28 or lower.
    /// </summary>
    public int StartingEntityId = -1;

    public RecipeQueueItem()
    {
    }

    /// <summary>
    /// Field order must match Read: recipe flag [recipe], time, multiplier, crafting flag, repair
    /// flag [item, amount], quality, entity id. Both trailing fields are always written, which
    /// matches Read only for version above 28.
    /// </summary>
    public void Write(BinaryWriter _bw, uint version)
    {
        bool hasRecipe = this.Recipe != null;
        _bw.Write(hasRecipe);
        if (hasRecipe)
        {
            this.Recipe.Write(_bw);
        }
        _bw.Write(this.CraftingTimeLeft);
        _bw.Write(this.Multiplier);
        _bw.Write(this.IsCrafting);
        bool hasRepairItem = this.RepairItem != null && !this.RepairItem.Equals(ItemValue.None);
        _bw.Write(hasRepairItem);
        if (hasRepairItem)
        {
            this.RepairItem.Write(_bw);
            _bw.Write(this.AmountToRepair);
        }
        _bw.Write(Quality);
        _bw.Write(StartingEntityId);
    }

    public void Read(BinaryReader _br, uint version)
    {
        if (_br.ReadBoolean())
        {
            this.Recipe = new Recipe();
            this.Recipe.Read(_br);
        }
        this.CraftingTimeLeft = _br.ReadSingle();
        this.Multiplier = _br.ReadInt32();
        this.IsCrafting = _br.ReadBoolean();
        // When the flag is false, RepairItem and AmountToRepair keep whatever values they had.
        if (_br.ReadBoolean())
        {
            this.RepairItem = ItemValue.None.Clone();
            this.RepairItem.Read(_br);
            this.AmountToRepair = _br.ReadInt32();
        }
        // Quality arrived at version 28 and StartingEntityId at 29. Version 28 reads only Quality,
        // and version 27 reads neither, so a new object keeps Quality 0 and StartingEntityId -1.
        if (version > 27)
        {
            Quality = _br.ReadInt32();
        }
        if (version > 28)
        {
            StartingEntityId = _br.ReadInt32();
        }
    }

    /// <summary>
    /// Quality and StartingEntityId are not sent. Time and multiplier go as differences from
    /// _lastItem, which is then set to this item's values so the next call chains from it. For
    /// example, a last time of 10 and this time of 7 writes -3 and leaves _lastItem at 7.
    /// </summary>
    internal void WriteDelta(BinaryWriter _bw, RecipeQueueItem _lastItem)
    {
        bool hasRecipe = this.Recipe != null;
        _bw.Write(hasRecipe);
        if (hasRecipe)
        {
            this.Recipe.Write(_bw);
        }
        // A negative multiplier is logged with a stack trace but still written.
        if (this.Multiplier < 0)
        {
            Log.Error("negative write!");
            Log.Out(Environment.StackTrace);
        }
        _bw.Write(this.CraftingTimeLeft - _lastItem.CraftingTimeLeft);
        _lastItem.CraftingTimeLeft += this.CraftingTimeLeft - _lastItem.CraftingTimeLeft;
        _bw.Write(this.Multiplier - _lastItem.Multiplier);
        _lastItem.Multiplier += this.Multiplier - _lastItem.Multiplier;
        _bw.Write(this.IsCrafting);
        bool hasRepairItem = this.RepairItem != null && !this.RepairItem.Equals(ItemValue.None);
        _bw.Write(hasRepairItem);
        if (hasRepairItem)
        {
            this.RepairItem.Write(_bw);
            _bw.Write(this.AmountToRepair);
        }
    }

    internal void ReadDelta(BinaryReader _br, RecipeQueueItem _lastItem)
    {
        if (_br.ReadBoolean())
        {
            this.Recipe = new Recipe();
            this.Recipe.Read(_br);
        }
        float timeDelta = _br.ReadSingle();
        // Values are rebuilt by adding the deltas to _lastItem, so a last multiplier of 3 plus a
        // delta of 2 gives 5. Reader and writer must start from equal bases and walk items in the
        // same order.
        this.CraftingTimeLeft = _lastItem.CraftingTimeLeft + timeDelta;
        int multiplierDelta = _br.ReadInt32();
        this.Multiplier = _lastItem.Multiplier + multiplierDelta;
        this.IsCrafting = _br.ReadBoolean();
        if (_br.ReadBoolean())
        {
            this.RepairItem = ItemValue.None.Clone();
            this.RepairItem.Read(_br);
            this.AmountToRepair = _br.ReadInt32();
        }
    }
}


public class CraftingGrid
{
    private ItemStack[] items;
    private int cols;
    private int rows;

    public CraftingGrid(ItemStack[] _itemStack, int _cols, int _rows)
    {
        this.items = _itemStack;
        this.cols = _cols;
        this.rows = _rows;
    }


    /// <summary>
    /// An ingredient counts as present only if a single slot of the same type holds at least its
    /// count. Counts are not summed across slots, and one slot may satisfy several ingredients. For
    /// example, 5 wood against slots of 3 and 4 wood returns false.
    /// </summary>
    public bool CanCraft(Recipe _recipe)
    {
        if (_recipe == null)
        {
            return false;
        }
        // Parsed as (area is "forge") || wildcard, so either condition alone refuses the recipe
        // here.
        if (_recipe.craftingArea != null && _recipe.craftingArea.Equals("forge") || _recipe.wildcardForgeCategory)
        {
            return false;
        }
        foreach (ItemStack i in _recipe.ingredients)
        {
            if (i == null)
            {
            }
            else
            {
                if (i.itemValue.type == 0)
                {
                    continue;
                }
                bool found = false;
                for (int j = 0; j < this.items.Length; j++)
                {
                    if (this.items[j] == null)
                    {
                        continue;
                    }
                    if (this.items[j].itemValue.type == 0)
                    {
                        continue;
                    }
                    // A zero-count ingredient is satisfied by any non-empty slot, but on an
                    // entirely empty grid found stays false.
                    if (i.count == 0)
                    {
                        found = true;
                    }
                    if (i.itemValue.type == this.items[j].itemValue.type && this.items[j].count >= i.count)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The total is returned only if every non-empty slot is of the category; any other slot makes
    /// the result 0. For example, 3 items of weight 2 plus 1 of weight 5 gives 11. Every slot must
    /// be non-null, because IsEmpty is called on each.
    /// </summary>
    public int GetWeightForForgeCategory(string _forgeCategory)
    {
        int weight = 0;
        for (int i = 0; i < this.items.Length; i++)
        {
            if (this.items[i].IsEmpty())
            {
                continue;
            }
            MaterialBlock materialBlock = ItemClass.GetForId(this.items[i].itemValue.type).MadeOfMaterial;
            if (materialBlock != null)
            {
                if (_forgeCategory.Equals(materialBlock.ForgeCategory))
                {
                    weight += ItemClass.GetForId(this.items[i].itemValue.type).GetWeight() * this.items[i].count;
                    continue;
                }
            }
            return 0;
        }
        return weight;
    }

    /// <summary>
    /// Ingredients are written into slots from 0 in recipe order with counts multiplied, for
    /// example 2 iron × 3 gives a count of 6. Later slots are left as they were, and more
    /// ingredients than slots throws IndexOutOfRangeException.
    /// </summary>
    public void Add(Recipe _recipe, int _craftCount)
    {
        int slot = 0;
        foreach (ItemStack i in _recipe.ingredients)
        {
            ItemStack itemStack = i.Clone();
            itemStack.count = i.count * _craftCount;
            this.items[slot] = itemStack;
            slot++;
        }
    }

    public void Remove(Recipe _recipe, int _craftCount)
    {
        if (!_recipe.wildcardForgeCategory)
        {
            // Takes count × craftCount of each summed ingredient from matching slots in array
            // order. Emptied slots are replaced by a fresh empty stack. For example, needing 5
            // from slots of 3 and 4 empties the first and leaves 2 in the second. A shortfall is
            // not reported.
            using (List<ItemStack>.Enumerator enumerator = _recipe.GetIngredientsSummedUp().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ItemStack ingredient = enumerator.Current;
                    int countLeft = ingredient.count * _craftCount;
                    for (int i = 0; i < this.items.Length; i++)
                    {
                        ItemStack itemStack = this.items[i];
                        if (ingredient.itemValue.type == this.items[i].itemValue.type)
                        {
                            if (countLeft > itemStack.count)
                            {
                                countLeft -= itemStack.count;
                                itemStack.count = 0;
                            }
                            else
                            {
                                itemStack.count -= countLeft;
                            }
                            this.items[i] = ((itemStack.count > 0) ? itemStack : ItemStack.Empty.Clone());
                        }
                        if (countLeft <= 0)
                        {
                            break;
                        }
                    }
                }
                // The return sits inside the using block, so the enumerator is disposed. Only
                // wildcard recipes reach the weight path below.
                return;
            }
        }

        // Items of the recipe's forge category are removed one at a time, subtracting each one's
        // weight, so removal can overshoot. Needing 10 with items of weight 4 removes 3 items
        // (12). The itemWeight > 0 test stops the loop from spinning on weightless items.
        int weightLeft = ItemClass.GetForId(_recipe.itemValueType).GetWeight() * _craftCount;
        for (int j = 0; j < this.items.Length; j++)
        {
            if (this.items[j].IsEmpty())
            {
                continue;
            }
            MaterialBlock materialBlock = ItemClass.GetForId(this.items[j].itemValue.type).MadeOfMaterial;
            if (materialBlock != null && materialBlock.ForgeCategory != null)
            {
                if (materialBlock.ForgeCategory.Equals(ItemClass.GetForId(_recipe.itemValueType).MadeOfMaterial.ForgeCategory))
                {
                    int itemWeight = ItemClass.GetForId(this.items[j].itemValue.type).GetWeight();
                    while (itemWeight > 0 && weightLeft > 0 && !this.items[j].IsEmpty())
                    {
                        weightLeft -= ItemClass.GetForId(this.items[j].itemValue.type).GetWeight();
                        this.items[j].count--;
                        if (this.items[j].count == 0)
                        {
                            this.items[j].Clear();
                        }
                    }
                    // Scanning stops at the first slot after which the required weight is covered.
                    if (weightLeft <= 0)
                    {
                        weightLeft = 0;
                        break;
                    }
                }
            }
        }
    }

    private void SetItemOnGrid(Vector2i _pos, ItemStack _itemStack)
    {
        int index = this.GridPosToIdx(_pos.x, _pos.y);
        this.items[index] = _itemStack;
    }

    private ItemStack GetItemAtGridPos(Vector2i _pos)
    {
        // An off-grid position yields a new empty stack that is not stored in the array.
        if (!this.IsOnGrid(_pos.x, _pos.y))
        {
            return ItemStack.Empty.Clone();
        }
        int index = this.GridPosToIdx(_pos.x, _pos.y);
        return items[index];
    }

    public bool IsOnGrid(int _x, int _y)
    {
        // Coordinates are centred, so for 3 columns x ranges over -1..1.
        return _x >= -this.cols / 2 && _x <= this.cols / 2 && _y >= -this.rows / 2 && _y <= this.rows / 2;
    }

    public int GridPosToIdx(int _x, int _y)
    {
        return CraftingGrid.GridPosToIdx(_x, _y, this.cols, this.rows);
    }

    public static int GridPosToIdx(int _x, int _y, int _cols, int _rows)
    {
        // Row-major with the centre offset. For a 3×3 grid, (-1,-1)→0, (0,0)→4 and (1,1)→8.
        return _x + _cols / 2 + (_y + _rows / 2) * _cols;
    }


    public Vector2i IdxToGridPos(int _idx)
    {
        // Reverses GridPosToIdx. Index 5 with 3 columns gives (5%3-1, 5/3-1) = (1,0), which maps
        // back to 1+1+1*3 = 5.
        return new Vector2i(_idx % this.cols - this.cols / 2, _idx / this.cols - this.rows / 2);
    }
}
