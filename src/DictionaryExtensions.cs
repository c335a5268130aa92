/*
 * Removal by value for dictionaries.
 */
using System;
using System.Collections.Generic;

public static class DictionaryExtensions
{
	/// <summary>
	/// Removes every entry whose value matches _match.
	/// </summary>
	public static void RemoveAll<TKey, TValue>(this Dictionary<TKey, TValue> _dict, Func<TValue, bool> _match)
	{
		List<TKey> keys = new List<TKey>();
		foreach (KeyValuePair<TKey, TValue> pair in _dict)
		{
			if (_match(pair.Value))
			{
				keys.Add(pair.Key);
			}
		}
		foreach (TKey key in keys)
		{
			_dict.Remove(key);
		}
	}
}
