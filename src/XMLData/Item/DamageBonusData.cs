/*
 * Holds a damage bonus per material: one float DataItem for the head and one for each of eleven
 * surface materials, exposed through plain get/set properties. The nested Parser keeps a table of
 * allowed ranges keyed by lower-case material name, each from 0 to 1 inclusive. GetDisplayValues
 * builds and returns a new list on every call.
 */
using System;
using System.Collections.Generic;
using XMLData.Parsers;

namespace XMLData.Item
{
	public class DamageBonusData : IXMLData
	{
		/// <summary>
		/// The backing fields have no initializer, so each holds its type's default until its
		/// setter runs.
		/// </summary>
		private DataItem<float> _Head;

		private DataItem<float> _Glass;

		private DataItem<float> _Stone;

		private DataItem<float> _Cloth;

		private DataItem<float> _Concrete;

		private DataItem<float> _Boulder;

		private DataItem<float> _Metal;

		private DataItem<float> _Wood;

		private DataItem<float> _Earth;

		private DataItem<float> _Snow;

		private DataItem<float> _Plants;

		private DataItem<float> _Leaves;

		public DamageBonusData()
		{
		}

		/// <summary>
		/// The setters store the given item as is, with no check against Parser.valueRanges.
		/// </summary>
		public DataItem<float> Head
		{
			get
			{
				return this._Head;
			}
			set
			{
				this._Head = value;
			}
		}

		public DataItem<float> Glass
		{
			get
			{
				return this._Glass;
			}
			set
			{
				this._Glass = value;
			}
		}

		public DataItem<float> Stone
		{
			get
			{
				return this._Stone;
			}
			set
			{
				this._Stone = value;
			}
		}

		public DataItem<float> Cloth
		{
			get
			{
				return this._Cloth;
			}
			set
			{
				this._Cloth = value;
			}
		}

		public DataItem<float> Concrete
		{
			get
			{
				return this._Concrete;
			}
			set
			{
				this._Concrete = value;
			}
		}

		public DataItem<float> Boulder
		{
			get
			{
				return this._Boulder;
			}
			set
			{
				this._Boulder = value;
			}
		}

		public DataItem<float> Metal
		{
			get
			{
				return this._Metal;
			}
			set
			{
				this._Metal = value;
			}
		}

		public DataItem<float> Wood
		{
			get
			{
				return this._Wood;
			}
			set
			{
				this._Wood = value;
			}
		}

		public DataItem<float> Earth
		{
			get
			{
				return this._Earth;
			}
			set
			{
				this._Earth = value;
			}
		}

		public DataItem<float> Snow
		{
			get
			{
				return this._Snow;
			}
			set
			{
				this._Snow = value;
			}
		}

		public DataItem<float> Plants
		{
			get
			{
				return this._Plants;
			}
			set
			{
				this._Plants = value;
			}
		}

		public DataItem<float> Leaves
		{
			get
			{
				return this._Leaves;
			}
			set
			{
				this._Leaves = value;
			}
		}

		public List<IDataItem> GetDisplayValues(bool _recursive = true)
		{
			List<IDataItem> list = new List<IDataItem>();
			return list;
		}

		public static class Parser
		{
			/// <summary>
			/// Keys are lower-case, and the default string comparer is case-sensitive, so a lookup
			/// for "Head" misses the "head" entry. Every range has both bounds set, min 0 and max
			/// 1, so Range.ToString prints "0..1" for each.
			/// </summary>
			private static Dictionary<string, Range<int>> valueRanges = new Dictionary<string, Range<int>>
			{
				{
					"head",
					new Range<int>(true, 0, true, 1)
				},
				{
					"glass",
					new Range<int>(true, 0, true, 1)
				},
				{
					"stone",
					new Range<int>(true, 0, true, 1)
				},
				{
					"cloth",
					new Range<int>(true, 0, true, 1)
				},
				{
					"concrete",
					new Range<int>(true, 0, true, 1)
				},
				{
					"boulder",
					new Range<int>(true, 0, true, 1)
				},
				{
					"metal",
					new Range<int>(true, 0, true, 1)
				},
				{
					"wood",
					new Range<int>(true, 0, true, 1)
				},
				{
					"earth",
					new Range<int>(true, 0, true, 1)
				},
				{
					"snow",
					new Range<int>(true, 0, true, 1)
				},
				{
					"plants",
					new Range<int>(true, 0, true, 1)
				},
				{
					"leaves",
					new Range<int>(true, 0, true, 1)
				}
			};

			/// <summary>
			/// Static and shared by all callers; with no initializer it stays null until assigned.
			/// </summary>
			private static Dictionary<string, int> values;
		}
	}
}
