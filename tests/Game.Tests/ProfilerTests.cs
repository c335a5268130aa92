// PROFILE compiles this file's profiler calls in, as -p:Profiling=true does for the game's own.
#define PROFILE
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

public class ProfilerTests
{
	[Fact]
	public void ReportListsEachTimedSectionWithItsCallsAndTime()
	{
		// A unique section name, so the summary line found below can only come from this start and
		// stop pair around a 20 ms sleep.
		ProfilerTFP.StartTimer("ProfilerTests.Sleep");
		Thread.Sleep(20);
		ProfilerTFP.StopTimer("ProfilerTests.Sleep");
		ProfilerTFP.Reset();
		ProfilerResultsWriter.SaveProfilerOverallResults();

		// The newest matching summary in the temp folder is taken, which skips reports left there
		// by earlier runs.
		FileInfo summary = new DirectoryInfo(Path.GetTempPath()).GetFiles("*_Profiles_Summary.txt Run Run.txt").OrderBy(_file => _file.LastWriteTimeUtc).Last();
		string[] fields = File.ReadAllLines(summary.FullName).Single(_line => _line.StartsWith("\"ProfilerTests.Sleep\",")).Split(',');
		foreach (FileInfo report in summary.Directory.GetFiles(summary.Name.Substring(0, summary.Name.IndexOf("_Profiles")) + "_Profiles*"))
		{
			report.Delete();
		}
		// One start and stop pair gives a count of 1, and the time must be at least the 20 ms
		// slept.
		Assert.Equal("1", fields[1]);
		Assert.InRange(double.Parse(fields[6], CultureInfo.CurrentCulture), 20, 1000);
	}
}
