using System.Diagnostics;

/// <summary>
/// A Stopwatch that starts when made (unless told not to) and also reads in microseconds.
/// </summary>
public class MicroStopwatch : Stopwatch
{
	public MicroStopwatch(bool _bStart = true)
	{
		if (_bStart)
		{
			Start();
		}
	}

	public long ElapsedMicroseconds
	{
		get
		{
			// TimeSpan ticks are 100 ns.
			return Elapsed.Ticks / 10L;
		}
	}

	public void ResetAndRestart()
	{
		Restart();
	}
}
