#define PROFILE
/*
 * Times a block of code under a name in ProfilerTFP: Profile starts the timer and disposing the
 * result (the end of a using block) stops it. PROFILE is defined here so the timer calls are made,
 * and ProfilerResultsWriter reports what they measured.
 */
using System;

public static class ProfilerUsingFactory
{
	public static IDisposable Profile(string _name)
	{
		return new ProfilerUsing(_name);
	}

	private class ProfilerUsing : IDisposable
	{
		private readonly string name;

		public ProfilerUsing(string _name)
		{
			name = _name;
			ProfilerTFP.StartTimer(name);
		}

		public void Dispose()
		{
			ProfilerTFP.StopTimer(name);
		}
	}
}
