// Stands in for Unity's UniLinq: the query methods src/ calls, handed on to System.Linq.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
	public static class Enumerable
	{
		public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> _source, Func<TSource, bool> _predicate)
		{
			return System.Linq.Enumerable.Where(_source, _predicate);
		}

		public static bool Contains<TSource>(this IEnumerable<TSource> _source, TSource _value)
		{
			return System.Linq.Enumerable.Contains(_source, _value);
		}

		public static List<TSource> ToList<TSource>(this IEnumerable<TSource> _source)
		{
			return System.Linq.Enumerable.ToList(_source);
		}

		public static TSource[] ToArray<TSource>(this IEnumerable<TSource> _source)
		{
			return System.Linq.Enumerable.ToArray(_source);
		}

		public static IOrderedEnumerable<TSource> OrderBy<TSource, TKey>(this IEnumerable<TSource> _source, Func<TSource, TKey> _keySelector)
		{
			return new Ordered<TSource>(System.Linq.Enumerable.OrderBy(_source, _keySelector));
		}

		public static IOrderedEnumerable<TSource> OrderByDescending<TSource, TKey>(this IEnumerable<TSource> _source, Func<TSource, TKey> _keySelector)
		{
			return new Ordered<TSource>(System.Linq.Enumerable.OrderByDescending(_source, _keySelector));
		}

		public static IOrderedEnumerable<TSource> ThenBy<TSource, TKey>(this IOrderedEnumerable<TSource> _source, Func<TSource, TKey> _keySelector)
		{
			return new Ordered<TSource>(System.Linq.Enumerable.ThenBy(_source.Inner, _keySelector));
		}

		class Ordered<TSource> : IOrderedEnumerable<TSource>
		{
			readonly System.Linq.IOrderedEnumerable<TSource> inner;

			public Ordered(System.Linq.IOrderedEnumerable<TSource> _inner)
			{
				inner = _inner;
			}

			public System.Linq.IOrderedEnumerable<TSource> Inner
			{
				get { return inner; }
			}

			public IEnumerator<TSource> GetEnumerator()
			{
				return inner.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return inner.GetEnumerator();
			}
		}
	}
}
