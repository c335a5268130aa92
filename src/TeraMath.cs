/*
 * Clamping and flooring for the noise generators.
 */
public static class TeraMath
{
	/// <summary>
	/// _value limited to 0..1.
	/// </summary>
	public static float clamp(float _value)
	{
		return _value < 0f ? 0f : (_value > 1f ? 1f : _value);
	}

	public static int fastFloor(float _value)
	{
		int i = (int)_value;
		return _value < i ? i - 1 : i;
	}
}
