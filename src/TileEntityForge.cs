/*
 * A forge: with fuel burning it melts the items of its input slots into metal (their weight) and
 * pours the metal into the mold, one unit a second; when the mold holds the weight of its target
 * item, that item goes to the output slot.
 */
using System.IO;
using UnityEngine;

public class TileEntityForge : TileEntityFueled
{
	private ItemStack[] input = ItemStack.CreateArray(3);

	private ItemStack mold = ItemStack.Empty.Clone();

	private ItemStack output = ItemStack.Empty.Clone();

	private float metalInForge;

	private float metalForgedSoFar;

	public TileEntityForge(Chunk _chunk) : base(_chunk)
	{
	}

	public ItemStack[] GetInput()
	{
		return this.input;
	}

	/// <summary>
	/// With _bSetModified false, the chunk is not marked for saving and no listener is told.
	/// </summary>
	public void SetInput(ItemStack[] _input, bool _bSetModified)
	{
		this.input = _input;
		if (_bSetModified)
		{
			this.SetModified();
		}
	}

	public ItemStack GetMold()
	{
		return this.mold;
	}

	/// <summary>
	/// A new mold drops the metal already poured toward the old mold's item; that metal does not go
	/// back into the forge.
	/// </summary>
	public void SetMold(ItemStack _mold)
	{
		this.mold = _mold;
		this.metalForgedSoFar = 0f;
		this.SetModified();
	}

	public ItemStack GetOutput()
	{
		return this.output;
	}

	public void SetOutput(ItemStack _output, bool _bSetModified)
	{
		this.output = _output;
		if (_bSetModified)
		{
			this.SetModified();
		}
	}

	/// <summary>
	/// Item weight times count over the non-empty input slots, which is the metal they melt into.
	/// </summary>
	public int GetInputWeight()
	{
		int weight = 0;
		for (int i = 0; i < this.input.Length; i++)
		{
			if (!this.input[i].IsEmpty())
			{
				weight += ItemClass.GetForId(this.input[i].itemValue.type).GetWeight() * this.input[i].count;
			}
		}
		return weight;
	}

	/// <summary>
	/// The weight of the item the mold makes (0 without a mold).
	/// </summary>
	public int GetOutputWeight()
	{
		ItemClass target = this.GetMoldTarget();
		return (target == null) ? 0 : target.GetWeight();
	}

	private ItemClass GetMoldTarget()
	{
		return this.mold.IsEmpty() ? null : ItemClass.GetForId(this.mold.itemValue.type).MoldTarget;
	}

	public int GetCurrentMetalInForge(ulong _ticks)
	{
		this.Process(_ticks);
		return (int)this.metalInForge;
	}

	public int GetMetalForgedSoFar(ulong _ticks)
	{
		this.Process(_ticks);
		return (int)this.metalForgedSoFar;
	}

	/// <summary>
	/// Seconds until the mold's item is done.
	/// </summary>
	public float GetMoldTimeNeeded(ulong _ticks)
	{
		// Metal pours at one unit a second, so the weight still missing is the seconds left; it
		// does not check that the forge holds that much metal.
		this.Process(_ticks);
		return Mathf.Max(0f, (float)this.GetOutputWeight() - this.metalForgedSoFar);
	}

	/// <summary>
	/// Input still to melt keeps fuel burning even without a mold; melted metal burns fuel only
	/// while a mold with a target is set.
	/// </summary>
	protected override bool IsWorking()
	{
		return this.GetInputWeight() > 0 || (this.metalInForge > 0f && this.GetMoldTarget() != null);
	}

	protected override void Work(float _seconds)
	{
		// All input melts at once on the first Work call, however short, and its slots are
		// emptied.
		this.metalInForge += (float)this.GetInputWeight();
		for (int i = 0; i < this.input.Length; i++)
		{
			this.input[i] = ItemStack.Empty.Clone();
		}
		ItemClass target = this.GetMoldTarget();
		// With a target weight of 0 or less each pour would be 0 or negative, so the loop below
		// would never use up _seconds.
		if (target == null || target.GetWeight() <= 0)
		{
			return;
		}
		// Pouring stops when the output holds a different item. Example: target weight 10, 25
		// metal and 30 seconds pour 10 (output 1), 10 (output 2), then 5, leaving 5 forged, no
		// metal and 5 seconds unused.
		while (_seconds > 0f && this.metalInForge > 0f && (this.output.IsEmpty() || this.output.itemValue.type == target.Id))
		{
			float pour = Mathf.Min(_seconds, Mathf.Min(this.metalInForge, (float)target.GetWeight() - this.metalForgedSoFar));
			this.metalForgedSoFar += pour;
			this.metalInForge -= pour;
			_seconds -= pour;
			if (this.metalForgedSoFar >= (float)target.GetWeight())
			{
				this.metalForgedSoFar = 0f;
				if (this.output.IsEmpty())
				{
					this.output = new ItemStack(new ItemValue(target.Id, false), 1);
				}
				else
				{
					this.output.count++;
				}
			}
		}
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		this.input = TileEntity.ReadItems(_br);
		this.mold = TileEntity.ReadItem(_br);
		this.output = TileEntity.ReadItem(_br);
		// The metal amounts are floats stored after the items, in the same order write uses.
		this.metalInForge = _br.ReadSingle();
		this.metalForgedSoFar = _br.ReadSingle();
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		TileEntity.WriteItems(_bw, this.input);
		this.mold.Write(_bw);
		this.output.Write(_bw);
		_bw.Write(this.metalInForge);
		_bw.Write(this.metalForgedSoFar);
	}
}
