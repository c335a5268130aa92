/*
 * Keeps the last items added up to its capacity; the oldest is overwritten once it is full.
 */
public class RingBuffer<T>
{
	private T[] items;

	private int next;

	public RingBuffer(int _capacity)
	{
		this.items = new T[_capacity];
	}

	public void Add(T _item)
	{
		this.items[this.next] = _item;
		this.next = (this.next + 1) % this.items.Length;
	}
}
