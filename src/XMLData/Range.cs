/*
 * A generic pair of optional bounds, where hasMin and hasMax say whether min and max apply.
 * ToString gives "0..1" for Range(true,0,true,1) and prints 'undefined' for an unset side.
 */
using System;

namespace XMLData
{
	public class Range<TValue>
	{
		/// <summary>
		/// Leaves both flags false, so ToString prints "'undefined'..'undefined'".
		/// </summary>
		public Range()
		{
		}

		public Range(bool _hasMin, TValue _min, bool _hasMax, TValue _max)
		{
			this.hasMin = _hasMin;
			this.hasMax = _hasMax;
			this.min = _min;
			this.max = _max;
		}

		public override string ToString()
		{
			return string.Format("{0}..{1}", (!this.hasMin) ? "'undefined'" : this.min.ToString(), (!this.hasMax) ? "'undefined'" : this.max.ToString());
		}

		public bool hasMin;

		public bool hasMax;

		public TValue min;

		public TValue max;
	}
}
