/*
 * A dictionary whose entries can be marked for removal while it is being enumerated and removed
 * together later; RemoveAllMarked calls back for each removed key. A key it does not hold reads as
 * the default value (callers compare list[key] with null).
 */
using System.Collections.Generic;

public class DictionarySave<TKey, TValue> : Dictionary<TKey, TValue>
{
	public delegate void DictionaryRemoveCallback(TKey _key);

	private List<TKey> markedForRemove = new List<TKey>();

	public new TValue this[TKey _key]
	{
		get
		{
			TValue value;
			this.TryGetValue(_key, out value);
			return value;
		}
		set
		{
			base[_key] = value;
		}
	}

	public void MarkToRemove(TKey _key)
	{
		this.markedForRemove.Add(_key);
	}

	public void RemoveAllMarked(DictionaryRemoveCallback _callback)
	{
		for (int i = 0; i < this.markedForRemove.Count; i++)
		{
			TKey key = this.markedForRemove[i];
			if (_callback != null)
			{
				_callback(key);
			}
			this.Remove(key);
		}
		this.markedForRemove.Clear();
	}
}
