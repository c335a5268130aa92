/*
 * Draws an IMGUI overlay with a reset button and a toggle. When the toggle is on, it also shows a
 * table of profiler entries sorted by total time, with each entry's CPU share, average, last and
 * maximum times and call count. It must run inside an OnGUI pass, because the GUI calls only draw
 * there. It reads period entries and the elapsed time since reset from ProfilerTFP.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using System.Diagnostics;

public static class ProfilerDisplay
{
    static bool displayProfiles = false;


    static MicroStopwatch resetTimer = new MicroStopwatch();

    [System.Diagnostics.Conditional("PROFILE")]
    public static void DebugOnGUI()
    {
        if (GUI.Button(new Rect(550, 2, 60, 22), "Reset"))
        {
            resetTimer.ResetAndRestart();
        }

        displayProfiles = GUI.Toggle(new Rect(630, 2, 200, 22), displayProfiles, "Display Function Profiles");


        if (displayProfiles)
        {
            // While the table is shown, resetTimer restarts once it passes three seconds, as well
            // as when the button is pressed.
            if (resetTimer.ElapsedMilliseconds > 3000)
                resetTimer.ResetAndRestart();

            PrintString(new Rect(550, 30, 230, 30), "Item");
            PrintString(new Rect(780, 30, 100, 30), "CPU %");
            PrintString(new Rect(880, 30, 80, 30), "AvgUs");
            PrintString(new Rect(960, 30, 60, 30), "LastUs");
            PrintString(new Rect(1020, 30, 60, 30), "MaxUs");
            PrintString(new Rect(1080, 30, 80, 30), "Calls");

            List<ProfilerTFP.ProfilerEntry> profiles = ProfilerTFP.GetProfilesReset();
            List<ProfilerTFP.ProfilerEntry> sortedProfiles = profiles.OrderByDescending(p => p.MicroSec_Total).ToList();

            long totalTime = ProfilerTFP.ElapsedMicrosecondsSinceReset;

            float y = 60;
            int count = 0;

            while (count < sortedProfiles.Count)
            {
                ProfilerTFP.ProfilerEntry profile = sortedProfiles[count];

                // Share of the period since reset: 30,000 µs over 1,200,000 µs gives 2.5; this is
                // float division, so zero elapsed time shows Infinity or NaN instead of throwing.
                float per = ((profile.MicroSec_Total * 100f) / totalTime);

                PrintString(new Rect(550, y, 230, 30), profile.Name);
                PrintString(new Rect(780, y, 100, 30), string.Format("{0:0.##}", per));
                // Microseconds divided by 1000, so the column shows milliseconds; an entry with no
                // calls shows -0.001.
                PrintString(new Rect(880, y, 80, 30), string.Format("{0:0.###}", (profile.MicroSec_Avg / 1000f)));
                PrintString(new Rect(960, y, 60, 30), string.Format("{0:0.###}", (profile.MicroSec_Last / 1000f)));
                PrintString(new Rect(1020, y, 60, 30), string.Format("{0:0.###}", (profile.MicroSec_Max / 1000f)));
                PrintString(new Rect(1080, y, 80, 30), string.Format("{0}", profile.InvocationCount));

                y += 20;
                count++;
            }
        }
    }

    /// <summary>
    /// Draws the text with a one-pixel black shadow down and to the right, then the white text on
    /// top; GUI.color is left white afterwards.
    /// </summary>
    static void PrintString(Rect _r, string _s)
    {
        Rect r2 = new Rect(_r);
        r2.x++;
        r2.y++;

        GUI.color = Color.black;
        GUI.Label(r2, _s);

        GUI.color = Color.white;
        GUI.Label(_r, _s);
    }
}
