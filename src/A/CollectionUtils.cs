using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Small collection checks the code uses in many places.
	/// </summary>
	public static class CollectionUtils
	{
		/// <summary>
		/// True for a null or empty sequence (or string).
		/// </summary>
		public static bool IsNullOrEmpty<T>(IEnumerable<T> _items)
		{
			if (_items == null)
			{
				return true;
			}
			using (IEnumerator<T> e = _items.GetEnumerator())
			{
				return !e.MoveNext();
			}
		}
	}
}
