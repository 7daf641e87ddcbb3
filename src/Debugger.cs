/*
 * Writes tagged trace lines, times code spans with one shared Stopwatch, and replays fixed sample
 * unit lines into a SerialHandler on a DispatcherTimer. fn_Uniwatch starts and stops the same
 * stopwatch that fn_StopwatchSetup and fn_StopwatchEnd use, so using both at once resets each
 * other's timing. serialHandler must be set before fn_StartFakeRx, since every tick calls fake_Rx
 * on it.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;

namespace diagnostic_dashboard
{
    // Class that handles debugging tasks
    public class Debugger
    {
        // Class Variables ===============================================
        private readonly Stopwatch watch = new();
        public static void fn_Print(string message)
        {
            // The fixed prefix marks each line as debug output among other trace output.
            Trace.WriteLine("|||[DEBUG]||| " + message);
        }

        // Stopwatch 
        public void fn_StopwatchSetup()
        {
            // Reset comes before Start so elapsed time counts from zero instead of adding to
            // earlier runs.
            watch.Reset();
            watch.Start();
        }
        public long fn_StopwatchEnd()
        {
            watch.Stop();
            // Whole milliseconds only, so spans under 1 ms report 0.
            return watch.ElapsedMilliseconds;
        }

        // Unitimer 
        bool unitoggle = false;
        public void fn_Uniwatch()
        {
            // False means no span is being timed: the first call starts, the next stops and
            // prints, e.g. calls 2 s apart print "Stop - 2000".
            if (!unitoggle)
            {
                fn_StopwatchSetup();
                fn_Print("{Unitimer} Start");
                unitoggle = true;
            }
            else
            {
                long finished = fn_StopwatchEnd();
                fn_Print("{Unitimer} Stop - " + finished);
                unitoggle = false;
            }
        }

        // Pseudo-RX Methods ===============================================
        public SerialHandler serialHandler { get; set; } = null!;
        DispatcherTimer DEBUG_timer = new();
        
        // Debug Messages
        string[] DEBUG_msgs =
        {
            "0193 1  75 300 112 1 13 0 1623 0 0 0 0 13 0 13 -112 -112 545 0 0 0 0 13 0 238 1.1 28 0 0 00000000 25 24 0 0 V2.03.0-a0 21060020 00000001 \"ab track twenty three\"",
            "0194 1! 75 128 111 1 13 0 1600 0 0 0 0 13 0 13 -112 -112 545 0 0 0 0 12 0 241 1.1 28 0 0 00000000 25 24 0 0 V2.03.0-a0 21060020 00000001 \"ab track twenty three\"",
            "0195 1  75 400 114 1 13 0 1660 0 0 0 0 13 0 13 -112 -112 545 0 0 0 0 15 0 233 1.1 28 0 0 00000000 25 24 0 0 V2.03.0-a0 21060020 00000001 \"ab track twenty three\"",
            "0196 1  75 400 114 1 13 0 1660 0 0 0 0 13 0 13 -112 -112 545 0 0 0 0 15 0 233 1.1 28 0 0 00000000 25 24 0 0 V2.03.0-a0 21060020 00000001 \"ab track twenty three\"",
            "0197 1  75 400 114 1 13 0 1660 0 0 0 0 13 0 13 -112 -112 545 0 0 0 0 15 0 233 1.1 28 0 0 00000000 25 24 0 0 V2.03.0-a0 21060020 00000001 \"ab track twenty three\"",
        };
        int DEBUG_index = 0;
        
        // Timer Event
        private void DEBUG_cycle(object? sender, EventArgs e)
        {
            serialHandler.fake_Rx(DEBUG_msgs[DEBUG_index]);
            // Wraps the index, so with 5 messages index 4 goes back to 0 and the list repeats
            // every 5 ticks.
            DEBUG_index = (DEBUG_index + 1) % DEBUG_msgs.Length;
        }

        // Control Methods
        public void fn_StartFakeRx()
        {
            DEBUG_timer.Tick += DEBUG_cycle;
            // 333 ms gives about three sample lines a second.
            DEBUG_timer.Interval = TimeSpan.FromMilliseconds(333);
            DEBUG_timer.Start();
        }
        public void fn_StopFakeRx()
        {
            // DEBUG_index keeps its value, so a later start resumes from the next message.
            DEBUG_timer.Stop();
        }

    }
}
