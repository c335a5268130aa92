/*
 * A tile entity that burns fuel from its fuel slots while it works (campfire, forge). Time is
 * counted in game ticks: whenever it is asked with the current ticks, the seconds since the last
 * time are burnt and handed to Work, taking a new fuel item whenever the burning one is used up.
 */
using System.IO;
using UnityEngine;

public abstract class TileEntityFueled : TileEntity
{
	public bool bWaitingForServerResponse;

	protected ItemStack[] fuel = ItemStack.CreateArray(3);

	private float fuelLeft;

	private ItemValue burningItemValue = ItemValue.None.Clone();

	private ulong lastTicks;

	public TileEntityFueled(Chunk _chunk) : base(_chunk)
	{
	}

	protected abstract bool IsWorking();

	protected abstract void Work(float _seconds);

	public ItemStack[] GetFuel()
	{
		return this.fuel;
	}

	public void SetFuel(ItemStack[] _fuel)
	{
		this.fuel = _fuel;
		this.SetModified();
	}

	public ItemValue GetBurningItemValue()
	{
		return this.burningItemValue;
	}

	/// <summary>
	/// Seconds of burning the fuel slots still hold.
	/// </summary>
	public int GetFuelInStorage()
	{
		int seconds = 0;
		for (int i = 0; i < this.fuel.Length; i++)
		{
			if (!this.fuel[i].IsEmpty())
			{
				seconds += ItemClass.GetFuelValue(this.fuel[i].itemValue) * this.fuel[i].count;
			}
		}
		return seconds;
	}

	/// <summary>
	/// Seconds the burning fuel item still lasts at _ticks (0: as last counted).
	/// </summary>
	public int GetFuelLeft(ulong _ticks)
	{
		this.Process(_ticks);
		return Mathf.CeilToInt(this.fuelLeft);
	}

	protected void Process(ulong _ticks)
	{
		if (_ticks == 0uL)
		{
			return;
		}
		if (this.lastTicks == 0uL || _ticks < this.lastTicks)
		{
			this.lastTicks = _ticks;
			return;
		}
		float seconds = (float)(_ticks - this.lastTicks) / (float)GameTimer.cTicksPerSecond;
		this.lastTicks = _ticks;
		while (seconds > 0f && this.IsWorking())
		{
			if (this.fuelLeft <= 0f && !this.TakeFuel())
			{
				break;
			}
			float step = Mathf.Min(seconds, this.fuelLeft);
			this.Work(step);
			this.fuelLeft -= step;
			seconds -= step;
		}
		this.chunk.isModified = true;
	}

	private bool TakeFuel()
	{
		for (int i = 0; i < this.fuel.Length; i++)
		{
			if (!this.fuel[i].IsEmpty())
			{
				this.burningItemValue = this.fuel[i].itemValue.Clone();
				this.fuelLeft += (float)ItemClass.GetFuelValue(this.burningItemValue);
				if (--this.fuel[i].count <= 0)
				{
					this.fuel[i] = ItemStack.Empty.Clone();
				}
				this.SetModified();
				return true;
			}
		}
		return false;
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		this.fuel = TileEntity.ReadItems(_br);
		this.fuelLeft = _br.ReadSingle();
		this.burningItemValue = TileEntity.ReadItem(_br).itemValue;
		this.lastTicks = 0uL;
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		TileEntity.WriteItems(_bw, this.fuel);
		_bw.Write(this.fuelLeft);
		new ItemStack(this.burningItemValue, 1).Write(_bw);
	}
}
