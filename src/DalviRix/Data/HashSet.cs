/*
 * A set that enumerates its items in the order they were first added, so graphs built from the
 * same points list their corners and edges in the same order every run.
 */
using System.Collections;
using System.Collections.Generic;

namespace DalviRix.Data
{
	public class HashSet<T> : IEnumerable<T>
	{
		private readonly List<T> items = new List<T>();
		private readonly System.Collections.Generic.HashSet<T> members = new System.Collections.Generic.HashSet<T>();

		public void Add(T _item)
		{
			if (members.Add(_item))
			{
				items.Add(_item);
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}
