// Stands in for InControl's InputRange (kept in src/ beside InputRangeType): a range of input values from Value0 to Value1.
namespace InControl
{
	public struct InputRange
	{
		public static readonly InputRange MinusOneToOne = new InputRange(-1f, 1f, InputRangeType.MinusOneToOne);
		public static readonly InputRange ZeroToOne = new InputRange(0f, 1f, InputRangeType.ZeroToOne);
		public static readonly InputRange ZeroToMinusOne = new InputRange(0f, -1f, InputRangeType.ZeroToMinusOne);

		public float Value0;
		public float Value1;
		public InputRangeType Type;

		public InputRange(float _value0, float _value1, InputRangeType _type)
		{
			Value0 = _value0;
			Value1 = _value1;
			Type = _type;
		}
	}
}
