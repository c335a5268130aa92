/*
 * A buff's start or stop condition on one counter, e.g. "wetness > 50".
 */
public class MultiBuffClassCondition
{
	public string Counter;

	public EnumMultiBuffClassConditionType ConditionType;

	public float Value;

	/// <summary>
	/// Compares the counter's current value with Value; for "wetness &gt; 50", 50.5 passes and 50
	/// fails.
	/// </summary>
	public bool CheckCondition(float _value)
	{
		switch (this.ConditionType)
		{
			case EnumMultiBuffClassConditionType.Counter_Greater:
				return _value > this.Value;
			case EnumMultiBuffClassConditionType.Counter_Less:
				return _value < this.Value;
			case EnumMultiBuffClassConditionType.Counter_GreaterOrEqual:
				return _value >= this.Value;
			case EnumMultiBuffClassConditionType.Counter_LessOrEqual:
				return _value <= this.Value;
			// Any other condition type falls to an exact float equality test, so 49.9999 against
			// 50 is false.
			default:
				return _value == this.Value;
		}
	}
}
