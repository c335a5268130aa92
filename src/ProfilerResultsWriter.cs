/*
 * Formats profiler entries into two text outputs: a fixed-width table with a header block, and a
 * comma-separated summary with quoted item names. The public save methods choose between the
 * all-time totals and the current period. A positive elapsed time marks period data: it sorts by
 * total time, adds a timestamp, header stats and a percent column, and appends to the files. Zero
 * marks totals, which are sorted by name and overwrite the files. SaveProfilerResults builds both
 * outputs in StringBuilders and passes each to WriteFile with a path, a suffix and an append flag.
 * The object-count section stores a forced-save request and wakes any thread waiting on the
 * saveThread object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;


public static class ProfilerResultsWriter
{
    /// <summary>
    /// Column widths in characters for the fixed-width table; the dashed rule under the header
    /// repeats the same widths.
    /// </summary>
    private const int headerPadding = 9;
    private const int invocationsPadding = 9;
    private const int minPadding = 9;
    private const int maxPadding = 9;
    private const int avgToFramePadding = 9;
    private const int totalPadding = 10;
    private const int percentagePadding = 5;
    private const int histogramPadding = 6;

    /// <summary>
    /// Taken once when the class initializes, so every save in one run writes to the same pair of
    /// base paths.
    /// </summary>
    private static readonly string fileNameTimeStamp = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
    private static readonly string PathAllFrames = string.Format(@"{0}{1}_Profiles.txt", Utils.GetApplicationTempPath(), fileNameTimeStamp);
    private static readonly string PathSummary = string.Format(@"{0}{1}_Profiles_Summary.txt", Utils.GetApplicationTempPath(), fileNameTimeStamp);

    /// <summary>
    /// Ten placeholders, one per histogram bucket; the plain form writes the ten values one after
    /// another, and the summary form joins them with commas.
    /// </summary>
    private static readonly string lineFormat = "{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}";
    private static readonly string summaryLineFormat = "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}";

    private static List<MemoryField> memoryFields = null;
    private static int objectCountIndex;
    private static int objectCountSaveInterval = 900;
    private static int lastObjectCountSave = 0;
    private static bool forceSave = false;
    private static string forceSaveCaption = string.Empty;
    private static bool saveThreadRunning = false;
    private static Thread saveThread;

    struct MemoryField
    {
        public string name;
        public string tabName;
        public System.Reflection.FieldInfo mfield;
        public System.Reflection.FieldInfo sfield;
        public bool hasEntry;

        public MemoryField(string _name, string _tabName, FieldInfo _mfield, FieldInfo _sfield)
        {
            name = _name;
            tabName = _tabName;
            mfield = _mfield;
            sfield = _sfield;
            hasEntry = false;
        }
    }




    /// <summary>
    /// Writes the accumulated totals; an elapsed time of 0 selects name order, no timestamp, no
    /// percent column and overwrite mode.
    /// </summary>
    [System.Diagnostics.Conditional("PROFILE")]
    public static void SaveProfilerOverallResults()
    {
        List<ProfilerTFP.ProfilerEntry> entries = ProfilerTFP.GetProfilesTotal();
        SaveProfilerResults(entries, 0);
    }


    /// <summary>
    /// Writes the current period; a positive elapsed time since reset selects time order, a
    /// timestamp, the percent column and append mode.
    /// </summary>
    [System.Diagnostics.Conditional("PROFILE")]
    public static void SaveProfilerCurrentResults()
    {
        List<ProfilerTFP.ProfilerEntry> entries = ProfilerTFP.GetProfilesReset();
        SaveProfilerResults(entries, ProfilerTFP.ElapsedMicrosecondsSinceReset);   
    }


    private static void SaveProfilerResults(List<ProfilerTFP.ProfilerEntry> _entries, long _timePassedSinceReset)
    {
        List<ProfilerTFP.ProfilerEntry> entries;

        // Period results list the costliest sections first, and totals are listed alphabetically.
        if (_timePassedSinceReset > 0)
        {
            entries = _entries.OrderByDescending(e => e.MicroSec_Total).ToList();
        }
        else
        {
            entries = _entries.OrderBy(e => e.Name).ToList();
        }

        // The item column is as wide as the longest name, with no extra gap; if there are no
        // entries, the width stays at zero.
        int itemPadding = 0;
        foreach (var entry in entries)
        {
            if (entry.Name.Length > itemPadding)
                itemPadding = entry.Name.Length;
        }

        // The header and row writers check for a null timestamp to tell totals from period data.
        string timeStamp = _timePassedSinceReset <= 0 ? null : DateTime.Now.ToString("HH:mm");

        StringBuilder allFrames = new StringBuilder();
        StringBuilder summary = new StringBuilder();

        //Write headers to whole-game file.
        WriteHeader(allFrames, timeStamp, _timePassedSinceReset, itemPadding);

        //Write summary headers if we only save one summary file per run.
        if ((_timePassedSinceReset == 0) || !File.Exists(string.Format(@"{0}{1}{2}", PathSummary, " Run", ".txt")))
            WriteSummaryHeader(summary, timeStamp, _timePassedSinceReset);

        //Now write the data.
        foreach (var entry in entries)
        {
            // Each entry goes into both outputs in the same order, so the table rows and summary
            // rows correspond.
            WriteProfileResult_AllFrames(allFrames, entry, timeStamp, _timePassedSinceReset, itemPadding);

            WriteProfileResult_Summary(summary, entry, timeStamp, _timePassedSinceReset);
        }

       allFrames.AppendLine();

        // Both files are appended for period saves and overwritten for totals; WriteFile folds the
        // suffix and mode into the file name.
        WriteFile(allFrames, PathAllFrames, "", _timePassedSinceReset > 0);
        WriteFile(summary, PathSummary, " Run", _timePassedSinceReset > 0);
    }


    static void WriteHeader(StringBuilder _sb, string _timeStamp, long _timePassedSinceReset, int _itemPadding)
    {
        if (_timeStamp != null)
        {
            // Elapsed time is shown in milliseconds: 2,500,000 µs divided by 1000 prints 2500.
            _sb.AppendFormat("Stats for {0}:  Time passed:{1:0.###}  Frames:{2}{3}", _timeStamp, _timePassedSinceReset / 1000f, ProfilerTFP.ElapsedFramesSinceReset, Environment.NewLine);
            _sb.AppendFormat("{0}{1}", ConsoleCmdMem.GetStats(false, GameManager.Instance), Environment.NewLine);
        }

        _sb.AppendFormat("{0}", "Item".PadRight(_itemPadding));
        _sb.AppendFormat("{0}", "Invok".PadRight(headerPadding));
        _sb.AppendFormat("{0}", "Min".PadRight(minPadding));
        _sb.AppendFormat("{0}", "Max".PadRight(maxPadding));
        _sb.AppendFormat("{0}", "Avg.Use".PadRight(avgToFramePadding));
        _sb.AppendFormat("{0}", "Avg/Frame".PadRight(headerPadding));
        _sb.AppendFormat("{0}", "TotalTime".PadRight(totalPadding));
        if (_timePassedSinceReset > 0)
            _sb.AppendFormat("{0}", "%".PadRight(percentagePadding));
        // Labels for the ten histogram columns; the next row gives the same thresholds in
        // milliseconds, so the 10,000 µs boundary appears as <10.
        _sb.AppendFormat("{0}", "| < 1 ms| < 10 ms| < 100 ms| < 1 sec| < 10 sec| < 20 sec| < 50 sec| < 100 sec| < 1000s| >= 1000s");
        _sb.AppendLine();

        _sb.AppendFormat("{0}", string.Empty.PadRight(_itemPadding));
        _sb.AppendFormat("{0}", string.Empty.PadRight(headerPadding));
        _sb.AppendFormat("{0}", string.Empty.PadRight(minPadding));
        _sb.AppendFormat("{0}", string.Empty.PadRight(maxPadding));
        _sb.AppendFormat("{0}", string.Empty.PadRight(avgToFramePadding));
        _sb.AppendFormat("{0}", string.Empty.PadRight(headerPadding));
        _sb.AppendFormat("{0}", string.Empty.PadRight(totalPadding));
        if (_timePassedSinceReset > 0)
            _sb.AppendFormat("{0}", string.Empty.PadRight(percentagePadding));
        _sb.AppendFormat(lineFormat, "<0.001", "<0.01", "<0.1", "<1", "<10", "<20", "<50", "<100", "<1000", ">=1000");
        _sb.AppendLine();

        _sb.AppendFormat("{0}", new string('-', _itemPadding));
        _sb.AppendFormat("{0}", new string('-', headerPadding));
        _sb.AppendFormat("{0}", new string('-', minPadding));
        _sb.AppendFormat("{0}", new string('-', maxPadding));
        _sb.AppendFormat("{0}", new string('-', avgToFramePadding));
        _sb.AppendFormat("{0}", new string('-', headerPadding));
        _sb.AppendFormat("{0}", new string('-', totalPadding));
        if (_timePassedSinceReset > 0)
            _sb.AppendFormat("{0}", new string('-', percentagePadding));
        _sb.AppendFormat("{0}", new string('-', lineFormat.Length));
        _sb.AppendLine("");
    }


    /// <summary>
    /// Header for the comma-separated summary; its optional columns appear under the same
    /// conditions as in WriteProfileResult_Summary, so the header matches the rows.
    /// </summary>
    static void WriteSummaryHeader(StringBuilder _sb, string _timeStamp, long _timePassedSinceReset)
    {
        if (_timeStamp != null)
            _sb.Append("Time,Passed,");
        _sb.Append("Item,");
        _sb.Append("Invok,");
        _sb.Append("Min,");
        _sb.Append("Max,");
        _sb.Append("Avg.Use,");
        _sb.Append("Avg/Frame,");
        _sb.Append("Total,");
        if (_timePassedSinceReset > 0)
            _sb.Append("Percent,");
        _sb.AppendFormat(summaryLineFormat, "<0.001", "<0.01", "<0.1", "<1", "<10", "<20", "<50", "<100", "<1000", ">=1000");
        _sb.AppendLine();
    }


    static void WriteProfileResult_AllFrames(StringBuilder _sb, ProfilerTFP.ProfilerEntry _entry, string _timeStamp, long _timePassedSinceReset, int _itemPadding)
    {
        _sb.AppendFormat("{0}", _entry.Name.PadRight(_itemPadding));

        _sb.AppendFormat("{0}", _entry.InvocationCount.ToString().PadRight(headerPadding));
        // Sec values times 1000 give milliseconds with up to three decimals; an entry with no
        // calls prints -1000 as its average.
        _sb.AppendFormat("{0}", (_entry.Sec_Min * 1000).ToString("0.###").PadRight(minPadding));
        _sb.AppendFormat("{0}", (_entry.Sec_Max * 1000).ToString("0.###").PadRight(maxPadding));
        _sb.AppendFormat("{0}", (_entry.Sec_Avg * 1000).ToString("0.###").PadRight(avgToFramePadding));
        // Per-frame cost divides total milliseconds by the frames since reset; this is double
        // division, so zero frames gives Infinity rather than an exception.
        _sb.AppendFormat("{0}", ((_entry.Sec_Total * 1000) / ProfilerTFP.ElapsedFramesSinceReset).ToString("0.###").PadRight(headerPadding));
        _sb.AppendFormat("{0}", (_entry.Sec_Total * 1000).ToString("0.###").PadRight(totalPadding));

        // Share of the period as a percentage: 50,000 µs of a 2,000,000 µs period gives 2.5.
        if (_timePassedSinceReset > 0)
            _sb.AppendFormat("{0}", (_entry.MicroSec_Total * 100f / _timePassedSinceReset).ToString("0.###").PadRight(percentagePadding));

        _sb.AppendFormat(lineFormat, 
            _entry.Histogram[0].ToString().PadRight(histogramPadding),
            _entry.Histogram[1].ToString().PadRight(histogramPadding),
            _entry.Histogram[2].ToString().PadRight(histogramPadding),
            _entry.Histogram[3].ToString().PadRight(histogramPadding),
            _entry.Histogram[4].ToString().PadRight(histogramPadding),
            _entry.Histogram[5].ToString().PadRight(histogramPadding),
            _entry.Histogram[6].ToString().PadRight(histogramPadding),
            _entry.Histogram[7].ToString().PadRight(histogramPadding),
            _entry.Histogram[8].ToString().PadRight(histogramPadding),
            _entry.Histogram[9].ToString().PadRight(histogramPadding));

        _sb.AppendLine();
    }

    static void WriteProfileResult_Summary(StringBuilder _sb, ProfilerTFP.ProfilerEntry _entry, string _timeStamp, long _timePassedSinceReset)
    {
        if (_timeStamp != null)
        {
            // _timeStamp is already an HH:mm string, and a string ignores format specifiers, so it
            // is written unchanged.
            _sb.AppendFormat("{0:HH:mm},{1},", _timeStamp, _timePassedSinceReset / 1000f); //date and time passed
        }
        // The name is quoted so that a comma inside it does not split the field.
        _sb.AppendFormat("\"{0}\",", _entry.Name);
        _sb.AppendFormat("{0},", _entry.InvocationCount);
        _sb.AppendFormat("{0:0.###},", _entry.Sec_Min * 1000);
        _sb.AppendFormat("{0:0.###},", _entry.Sec_Max * 1000);
        _sb.AppendFormat("{0:0.###},", _entry.Sec_Avg * 1000);
        _sb.AppendFormat("{0:0.###},", (_entry.Sec_Total * 1000) / ProfilerTFP.ElapsedFramesSinceReset);
        _sb.AppendFormat("{0:0.###},", _entry.Sec_Total * 1000);

        if (_timePassedSinceReset > 0)
            _sb.AppendFormat("{0:0.###},", (_entry.MicroSec_Total * 100f / _timePassedSinceReset));

        _sb.AppendFormat(summaryLineFormat,
            _entry.Histogram[0],
            _entry.Histogram[1],
            _entry.Histogram[2],
            _entry.Histogram[3],
            _entry.Histogram[4],
            _entry.Histogram[5],
            _entry.Histogram[6],
            _entry.Histogram[7],
            _entry.Histogram[8],
            _entry.Histogram[9]);

        _sb.AppendLine();
    }


    /// <summary>
    /// Writes the text as UTF-8 and either appends or overwrites according to _append; the file
    /// name is the base path, then a " Run" marker only when not appending, then the suffix and
    /// .txt.
    /// </summary>
    static void WriteFile(StringBuilder _sb, string _path, string _suffix, bool _append)
    {
        string fullPath = string.Format(@"{0}{1}{2}.txt", _path, (!_append ? " Run" : ""), _suffix);

        // The using block disposes the writer, which flushes the text before the method returns.
        using (StreamWriter writer = new StreamWriter(fullPath, _append, System.Text.Encoding.UTF8))
        {
            writer.Write(_sb.ToString());
        }
    }


#region ObjectCounts



    public static int ObjectCountSaveInterval { get { return objectCountSaveInterval; } set { objectCountSaveInterval = value; } }


    /// <summary>
    /// Stores the request and its caption, then wakes every thread waiting on the saveThread
    /// object.
    /// </summary>
    [System.Diagnostics.Conditional("PROFILE")]
    public static void ForceSaveObjectCount(string _caption = "")
    {
        forceSave = true;
        // A null caption is stored as empty, so the stored caption is never null.
        forceSaveCaption = _caption ?? string.Empty;

        if (saveThread != null)
        {
            // PulseAll must be called while holding the same object's monitor, or it throws
            // SynchronizationLockException.
            lock (saveThread)
            {
                Monitor.PulseAll(saveThread);
            }
        }
    }


    [System.Diagnostics.Conditional("PROFILE")]
    public static void SaveObjectCounts()
    {
    }

    [System.Diagnostics.Conditional("PROFILE")]
    public static void StartObjectCountSaveThread()
    {
    }



#endregion
}
