// Stands in for Unity's UniLinq: its ordered sequence, wrapping the System.Linq one.
using System.Collections.Generic;

namespace UniLinq
{
	public interface IOrderedEnumerable<TElement> : IEnumerable<TElement>
	{
		System.Linq.IOrderedEnumerable<TElement> Inner { get; }
	}
}
