/*
 * A value that moves linearly to a target over a given time as it is ticked.
 */
public class BlendTimer
{
	private float value;

	private float target;

	private float speed;

	public BlendTimer(float _value)
	{
		value = _value;
		target = _value;
	}

	public float Value
	{
		get { return value; }
	}

	public float Target
	{
		get { return target; }
	}

	/// <summary>
	/// From the current value, reaches _target after _time seconds of ticks (at once for 0).
	/// </summary>
	public void BlendTo(float _target, float _time)
	{
		target = _target;
		if (_time <= 0f)
		{
			value = _target;
			speed = 0f;
			return;
		}
		speed = System.Math.Abs(_target - value) / _time;
	}

	public void Tick(float _deltaTime)
	{
		if (value < target)
		{
			value = System.Math.Min(value + speed * _deltaTime, target);
		}
		else if (value > target)
		{
			value = System.Math.Max(value - speed * _deltaTime, target);
		}
	}
}
