/*
 * Times named code sections against one shared microsecond stopwatch and keeps the statistics for
 * each name in a ProfilerEntry. StartTimer stores a start time in the entry for a name, creating
 * the entry on first use. StopTimer turns the elapsed span into a call count, min, max, total,
 * last duration and a histogram bucket. Reset adds the current period's entries into a running
 * totals dictionary, then clears the period but keeps entries whose timing is still in progress.
 * Every access to the period dictionary is serialized by locking on it.
 */
using System.Collections.Generic;

public class ProfilerTFP
{
    /// <summary>
    /// Holds the statistics for one section name; all durations are microseconds, and the Sec_
    /// properties divide them by one million.
    /// </summary>
    public class ProfilerEntry
    {
        private string name;
        private int invocationCount = 0;
		/// <summary>
		/// Starts at long.MaxValue so any recorded duration replaces it as the minimum.
		/// </summary>
		private long microSec_Min = long.MaxValue;
        private long microSec_Max = 0;
        private long microSec_Total = 0;
        private long microSec_Last = 0;

        /// <summary>
        /// Start time of the call in progress, or -1 once LogCall has consumed it;
        /// ProfilerTFP.Reset uses the sign to tell running entries from idle ones.
        /// </summary>
        public long currentStartMicroSec = 0;

        /// <summary>
        /// Ten buckets counted by duration range; index 0 is under 1 µs and the last is 1 s or
        /// more, as laid out in LogCall.
        /// </summary>
        private int[] histogram = new int[10];

        public ProfilerEntry(string _name)
        {
            name = _name;
        }


        /// <summary>
        /// Copies the counters and histogram into a new entry, so later AddTimes calls on the
        /// totals entry leave the source entry unchanged.
        /// </summary>
        public ProfilerEntry(ProfilerEntry _other)
        {
            name = _other.name;
            invocationCount = _other.invocationCount;
            microSec_Min = _other.microSec_Min;
            microSec_Max = _other.microSec_Max;
            microSec_Total = _other.microSec_Total;

            for (int i = 0; i < histogram.Length; ++i)
            {
                histogram[i] = _other.histogram[i];
            }
        }


        public string Name { get { return name; } }

        public long MicroSec_Last { get { return microSec_Last; } }
        public long MicroSec_Min { get { return microSec_Min; } }
        public long MicroSec_Max { get { return microSec_Max; } }
        public long MicroSec_Total { get { return microSec_Total; } }
        /// <summary>
        /// Returns -1 for an entry with no calls instead of dividing by zero; integer division
        /// truncates, so 25 µs over 4 calls gives 6.
        /// </summary>
        public long MicroSec_Avg { get { return invocationCount <= 0 ? -1 : (microSec_Total / invocationCount); } }

        public double Sec_Last { get { return microSec_Last / 1000000.0; } }
        public double Sec_Min { get { return microSec_Min / 1000000.0; } }
        public double Sec_Max { get { return microSec_Max / 1000000.0; } }
        public double Sec_Total { get { return microSec_Total / 1000000.0; } }
        public double Sec_Avg { get { return invocationCount <= 0 ? -1 : (Sec_Total / invocationCount); } }

        public int[] Histogram { get { return histogram; } }
        public int InvocationCount { get { return invocationCount; } }

        /// <summary>
        /// Records one call ending at _end; a start of -1 means there was no matching StartTimer,
        /// so the call is not counted and only the start is reset again.
        /// </summary>
        public void LogCall(long _end)
        {
            long duration = _end - currentStartMicroSec;

            if (currentStartMicroSec >= 0)
            {
                ++invocationCount;

                if (duration < microSec_Min)
                    microSec_Min = duration;

                if (duration > microSec_Max)
                    microSec_Max = duration;

                microSec_Total += duration;
                microSec_Last = duration;

                // Buckets grow tenfold up to 10 ms, then split at 20, 50 and 100 ms before 1 s; a
                // 1,500 µs call fails the 1,000 test and lands in index 4.
                if (duration < 1)
                    ++histogram[0];
                else if (duration < 10)
                    ++histogram[1];
                else if (duration < 100)
                    ++histogram[2];
                else if (duration < 1000)
                    ++histogram[3];
                else if (duration < 10000)
                    ++histogram[4];
                else if (duration < 20000)
                    ++histogram[5];
                else if (duration < 50000)
                    ++histogram[6];
                else if (duration < 100000)
                    ++histogram[7];
                else if (duration < 1000000)
                    ++histogram[8];
                else
                    ++histogram[9];
            }

            currentStartMicroSec = -1;
        }

        /// <summary>
        /// Merges another entry's counters into this one; min and max keep the more extreme value
        /// and the histogram adds bucket by bucket.
        /// </summary>
        public void AddTimes(ProfilerEntry _other)
        {
            invocationCount += _other.InvocationCount;

            if (_other.microSec_Min < microSec_Min)
                microSec_Min = _other.microSec_Min;

            if (_other.microSec_Max > microSec_Max)
                microSec_Max = _other.microSec_Max;

            microSec_Total += _other.microSec_Total;

            for (int i = 0; i < histogram.Length; ++i)
            {
                histogram[i] += _other.histogram[i];
            }
        }


        public void Reset()
        {
            invocationCount = 0;
            microSec_Min = long.MaxValue;
            microSec_Max = 0;
            microSec_Total = 0;

            for (int i = 0; i < histogram.Length; ++i)
            {
                histogram[i] = 0;
            }
        }
    }


    /// <summary>
    /// Per-period entries keyed by section name; this dictionary is also the lock object for every
    /// access.
    /// </summary>
    private static Dictionary<string, ProfilerEntry> dict = new Dictionary<string, ProfilerEntry>();
    /// <summary>
    /// Statistics accumulated across all periods, filled only by Reset.
    /// </summary>
    private static Dictionary<string, ProfilerEntry> dictTotals = new Dictionary<string, ProfilerEntry>();
    private static MicroStopwatch resetStopwatch = new MicroStopwatch();
    /// <summary>
    /// Single clock shared by all sections; each duration is the difference of two readings of its
    /// elapsed microseconds.
    /// </summary>
    private static MicroStopwatch profileStopwatch = new MicroStopwatch();

    private static int startFrameCount = UnityEngine.Time.frameCount;

    public static long ElapsedMicrosecondsSinceReset { get { return resetStopwatch.ElapsedMicroseconds; } }

    public static int ElapsedFramesSinceReset { get { return UnityEngine.Time.frameCount - startFrameCount; } }

    /// <summary>
    /// Calls to this method are omitted unless the PROFILE symbol is defined, so other builds pay
    /// nothing for it.
    /// </summary>
    [System.Diagnostics.Conditional("PROFILE")]
    public static void StartTimer(string _profileName)
    {

		lock(dict)
		{
	        // A repeated start for the same name overwrites the pending start time, so only the
	        // latest start is measured.
	        if (dict.ContainsKey(_profileName))
	        {
	            ProfilerEntry entry = dict[_profileName];

	            entry.currentStartMicroSec = profileStopwatch.ElapsedMicroseconds;
	        }
	        else
	        {
	            ProfilerEntry entry = new ProfilerEntry(_profileName);
	            dict[_profileName] = entry;
	            entry.currentStartMicroSec = profileStopwatch.ElapsedMicroseconds;
	        }
		}
    }


    [System.Diagnostics.Conditional("PROFILE")]
    public static void StopTimer(string _profileName)
    {
        // The clock is read before the lock is taken, which keeps any wait for the lock out of the
        // measured duration.
        long callTime = profileStopwatch.ElapsedMicroseconds;

        ProfilerEntry entry;

		lock(dict)
		{
        	dict.TryGetValue(_profileName, out entry);

	        // Stopping a name that was never started does nothing.
	        if (entry != null)
	            entry.LogCall(callTime);
		}
    }
		

    /// <summary>
    /// Returns the microseconds since the name's latest start, or -1 for a name that was never
    /// started.
    /// </summary>
    public static long GetElapsed(string _profileName)
    {
        long callTime = profileStopwatch.ElapsedMicroseconds;

        ProfilerEntry entry;

		lock(dict)
		{
        	dict.TryGetValue(_profileName, out entry);
		}
        if (entry != null && entry.currentStartMicroSec >= 0)
            return callTime - entry.currentStartMicroSec;

        return -1;
    }

    [System.Diagnostics.Conditional("PROFILE")]
    public static void Reset()
    {
		lock(dict)
		{
	        //Add totals to dictTotal.
	        foreach (ProfilerEntry entry in dict.Values)
	        {
	            // Entries with no completed calls in this period add nothing to the totals.
	            if (entry.InvocationCount > 0)
	            {
	                ProfilerEntry totalEntry;
					dictTotals.TryGetValue(entry.Name, out totalEntry);
	                if (totalEntry != null)
	                {
	                    totalEntry.AddTimes(entry);
	                }
	                else
	                {
	                    totalEntry = new ProfilerEntry(entry);
	                    dictTotals.Add(entry.Name, totalEntry);
	                }
	            }
	        }

	        //Remove all invalid entries still in the "running" dictionary.
	        dict.RemoveAll(e => e.currentStartMicroSec < 0);

	        //Initialize all valid entries still in the "running" dictionary and leave for since their current invocation is still ongoing.
	        foreach (var entry in dict.Values)
	        {
	            // Entries still being timed keep their start time but lose this period's counters,
	            // so their pending StopTimer counts toward the new period.
	            entry.Reset();
	        }

	        // The reset clock and the frame counter restart together, so the per-frame figures
	        // cover the same period.
	        resetStopwatch.ResetAndRestart();

            startFrameCount = UnityEngine.Time.frameCount;
		}
    }

    public static List<ProfilerEntry> GetProfilesReset()
    {
		lock(dict)
		{
			return new List<ProfilerEntry>(dict.Values);
		}
    }

    public static List<ProfilerEntry> GetProfilesTotal()
    {
		lock(dict)
		{
			return new List<ProfilerEntry>(dictTotals.Values);
		}
    }

}
