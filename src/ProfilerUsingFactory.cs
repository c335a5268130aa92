/*
 * Times a block of code under a name in ProfilerTFP: Profile starts the timer and disposing the
 * result (the end of a using block) stops it. The timer calls are made only in a build that
 * defines PROFILE, as ProfilerTFP's are.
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
