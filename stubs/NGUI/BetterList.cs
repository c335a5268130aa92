// Stands in for the NGUI library: BetterList, a growable array with a public size.
public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size;

	public T this[int _i]
	{
		get
		{
			return this.buffer[_i];
		}
		set
		{
			this.buffer[_i] = value;
		}
	}

	public void Add(T _item)
	{
		if (this.size == this.buffer.Length)
		{
			System.Array.Resize(ref this.buffer, System.Math.Max(this.buffer.Length * 2, 32));
		}
		this.buffer[this.size++] = _item;
	}
}
