/*
 * A pool of reusable objects up to a maximum count: Alloc takes a free one or makes a new one,
 * Free resets it and keeps it for reuse (or cleans it up when the pool is full).
 */
using System.Collections.Generic;

public class MemoryPooledObject<T> where T : IMemoryPoolableObject, new()
{
	private Stack<T> pool = new Stack<T>();

	private int maxCount;

	public MemoryPooledObject(int _maxCount)
	{
		this.maxCount = _maxCount;
	}

	public T Alloc(bool _bReset)
	{
		T item;
		lock (this.pool)
		{
			item = this.pool.Count > 0 ? this.pool.Pop() : new T();
		}
		if (_bReset)
		{
			item.Reset();
		}
		return item;
	}

	public void Free(T _item)
	{
		_item.Reset();
		lock (this.pool)
		{
			if (this.pool.Count < this.maxCount)
			{
				this.pool.Push(_item);
				return;
			}
		}
		_item.Cleanup();
	}
}
