/*
 * Data that belongs to one block of a chunk (a container's items, a sign's text, a lock...). It
 * knows its chunk-local position, tells its listeners when it changed, marks its chunk for saving
 * and writes and reads itself with the chunk.
 */
using System.Collections.Generic;
using System.IO;

public abstract class TileEntity
{
	public Vector3i localChunkPos;

	public int entityId = -1;

	public List<ITileEntityChangedListener> listeners = new List<ITileEntityChangedListener>();

	protected Chunk chunk;

	private bool bUserAccessing;

	public TileEntity(Chunk _chunk)
	{
		this.chunk = _chunk;
	}

	public Chunk GetChunk()
	{
		return this.chunk;
	}

	public int GetClrIdx()
	{
		return this.chunk.ClrIdx;
	}

	public Vector3i ToWorldPos()
	{
		return this.chunk.ToWorldPos(this.localChunkPos);
	}

	public void SetUserAccessing(bool _bUserAccessing)
	{
		this.bUserAccessing = _bUserAccessing;
	}

	public void SetModified()
	{
		this.chunk.isModified = true;
		for (int i = 0; i < this.listeners.Count; i++)
		{
			this.listeners[i].OnTileEntityChanged(this, 0);
		}
	}

	public virtual void read(BinaryReader _br)
	{
		this.localChunkPos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		this.entityId = _br.ReadInt32();
	}

	public virtual void write(BinaryWriter _bw)
	{
		_bw.Write(this.localChunkPos.x);
		_bw.Write(this.localChunkPos.y);
		_bw.Write(this.localChunkPos.z);
		_bw.Write(this.entityId);
	}

	protected static ItemStack[] ReadItems(BinaryReader _br)
	{
		ItemStack[] items = new ItemStack[_br.ReadInt32()];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = TileEntity.ReadItem(_br);
		}
		return items;
	}

	protected static ItemStack ReadItem(BinaryReader _br)
	{
		ItemStack item = ItemStack.Empty.Clone();
		item.Read(_br);
		return item;
	}

	protected static void WriteItems(BinaryWriter _bw, ItemStack[] _items)
	{
		_bw.Write(_items.Length);
		for (int i = 0; i < _items.Length; i++)
		{
			_items[i].Write(_bw);
		}
	}

	public override string ToString()
	{
		return this.GetType().Name + " at " + this.ToWorldPos() + ", entity " + this.entityId;
	}
}
