using UnityEngine;

/// <summary>
/// A timer of a fixed number of seconds (real time since startup) that says when it has run out.
/// </summary>
public class CountdownTimer
{
	private readonly float seconds;

	private float startTime;

	private bool bRunning;

	// _bStart: the timer starts counting now.
	public CountdownTimer(float _seconds, bool _bStart)
	{
		seconds = _seconds;
		if (_bStart)
		{
			ResetAndRestart();
		}
	}

	public bool HasPassed()
	{
		return bRunning && Time.realtimeSinceStartup - startTime >= seconds;
	}

	// Counts the full time again from now.
	public void Reset()
	{
		ResetAndRestart();
	}

	public void ResetAndRestart()
	{
		startTime = Time.realtimeSinceStartup;
		bRunning = true;
	}
}
