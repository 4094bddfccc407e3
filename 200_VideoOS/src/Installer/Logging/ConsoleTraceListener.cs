using System;
using System.Diagnostics;

namespace VideoOS.Installer.Logging
{
    /// <summary>
    /// Writes the log's entries to the console, for runs that show a console (quiet mode with
    /// --showconsole). DisableConsoleLogging turns it off for all runs.
    /// </summary>
    public class ConsoleTraceListener : TraceListener
    {
        public static bool DisableConsoleLogging { get; set; }

        public override void Write(string message)
        {
            if (!DisableConsoleLogging)
            {
                Console.Write(message);
            }
        }

        public override void WriteLine(string message)
        {
            if (!DisableConsoleLogging)
            {
                Console.WriteLine(message);
            }
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            WriteLine(eventType + ": " + message);
        }
    }
}
