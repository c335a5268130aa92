/*
 * A campfire: with fuel burning it cooks the chosen recipe from its input slots, one recipe's
 * crafting time at a time, into its output slot. A utensil slot holds the cooking tool.
 */
using System.IO;

public class TileEntityCampfire : TileEntityFueled
{
	public bool isCooking;

	private ItemStack[] input = ItemStack.CreateArray(9);

	private ItemStack output = ItemStack.Empty.Clone();

	private ItemStack utensil = ItemStack.Empty.Clone();

	private Recipe currentRecipe;

	private float cookingTimeLeft;

	public TileEntityCampfire(Chunk _chunk) : base(_chunk)
	{
	}

	/// <summary>
	/// Brings the burning up to the current game ticks first, so the slots show what cooking has
	/// already used and made.
	/// </summary>
	public ItemStack[] GetInput()
	{
		this.Process(GameTimer.Instance.ticks);
		return this.input;
	}

	public void SetInput(ItemStack[] _input)
	{
		this.input = _input;
		this.SetModified();
	}

	public bool IsInputEmpty()
	{
		for (int i = 0; i < this.input.Length; i++)
		{
			if (!this.input[i].IsEmpty())
			{
				return false;
			}
		}
		return true;
	}

	public ItemStack GetOutput()
	{
		this.Process(GameTimer.Instance.ticks);
		return this.output;
	}

	public void SetOutput(ItemStack _output)
	{
		this.output = _output;
		this.SetModified();
	}

	public ItemStack GetUtensil()
	{
		return this.utensil;
	}

	public void SetUtensil(ItemStack _utensil)
	{
		this.utensil = _utensil;
		this.SetModified();
	}

	public Recipe GetCurrentRecipe()
	{
		return this.currentRecipe;
	}

	/// <summary>
	/// Choosing a recipe starts its time afresh but does not start cooking; Cook does that.
	/// </summary>
	public void SetCurrentRecipe(Recipe _recipe)
	{
		this.currentRecipe = _recipe;
		this.cookingTimeLeft = (_recipe != null) ? _recipe.craftingTime : 0f;
	}

	public float GetCookingTimeLeft()
	{
		this.Process(GameTimer.Instance.ticks);
		return this.cookingTimeLeft;
	}

	/// <summary>
	/// True while fuel burns or the fuel slots hold any, whatever the recipe or input.
	/// </summary>
	public bool CanOperate(ulong _ticks)
	{
		return this.GetFuelLeft(_ticks) > 0 || this.GetFuelInStorage() > 0;
	}

	public void Cook()
	{
		if (this.currentRecipe == null)
		{
			return;
		}
		this.isCooking = true;
		// Cook restarts the recipe's full time even when some of it was left.
		this.cookingTimeLeft = this.currentRecipe.craftingTime;
		this.Process(GameTimer.Instance.ticks);
		this.SetModified();
	}

	protected override bool IsWorking()
	{
		return this.isCooking && this.currentRecipe != null;
	}

	/// <summary>
	/// Ingredients leave the input and food reaches the output only when a full crafting time has
	/// passed. With craftingTime 10, count 1 and 25 seconds, two batches are made and 5 seconds
	/// remain on the third.
	/// </summary>
	protected override void Work(float _seconds)
	{
		while (_seconds > 0f && this.IsWorking())
		{
			float step = UnityEngine.Mathf.Min(_seconds, this.cookingTimeLeft);
			this.cookingTimeLeft -= step;
			_seconds -= step;
			if (this.cookingTimeLeft > 0f)
			{
				continue;
			}
			// Cooking stops when taking the recipe from the input gives 0 or less, or the output
			// holds some other item; Cook must be called to start again.
			if (this.currentRecipe.RemoveRecipeFromItemStack(this.input, 1) <= 0 || (!this.output.IsEmpty() && this.output.itemValue.type != this.currentRecipe.itemValueType))
			{
				this.isCooking = false;
				break;
			}
			if (this.output.IsEmpty())
			{
				this.output = new ItemStack(new ItemValue(this.currentRecipe.itemValueType, false), this.currentRecipe.count);
			}
			else
			{
				this.output.count += this.currentRecipe.count;
			}
			this.cookingTimeLeft = this.currentRecipe.craftingTime;
			this.SetModified();
		}
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		this.input = TileEntity.ReadItems(_br);
		this.output = TileEntity.ReadItem(_br);
		this.utensil = TileEntity.ReadItem(_br);
		// Neither cooking nor the recipe is saved, so a loaded campfire stays idle until a recipe
		// is chosen and Cook is called.
		this.isCooking = false;
	}

	/// <summary>
	/// Order must match read: base fields, input, output, utensil.
	/// </summary>
	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		TileEntity.WriteItems(_bw, this.input);
		this.output.Write(_bw);
		this.utensil.Write(_bw);
	}
}
