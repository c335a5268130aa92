/*
 * Keeps values both in a dictionary by key and in a list in insertion order, so callers can look
 * up by key (dict) and iterate by index (list).
 */
using System.Collections.Generic;

public class DictionaryList<TKey, TValue>
{
	public Dictionary<TKey, TValue> dict = new Dictionary<TKey, TValue>();

	public List<TValue> list = new List<TValue>();

	public int Count
	{
		get
		{
			return this.list.Count;
		}
	}

	public void Add(TKey _key, TValue _value)
	{
		TValue old;
		if (this.dict.TryGetValue(_key, out old))
		{
			this.list.Remove(old);
		}
		this.dict[_key] = _value;
		this.list.Add(_value);
	}

	public bool Remove(TKey _key)
	{
		TValue value;
		if (!this.dict.TryGetValue(_key, out value))
		{
			return false;
		}
		this.dict.Remove(_key);
		this.list.Remove(value);
		return true;
	}
}
