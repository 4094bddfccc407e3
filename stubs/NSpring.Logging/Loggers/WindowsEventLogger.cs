// Stand-in for the NSpring logging library (NSpring.Logging.Loggers.WindowsEventLogger): there is no
// Windows event log here, so each event goes to standard output, headed by the event source name.
using System;
using System.Collections.Generic;

namespace NSpring.Logging.Loggers
{
    public sealed class WindowsEventLogger : Logger
    {
        private readonly OutputPattern _pattern = new OutputPattern("{ts} {levelName:uc} - {msg}");

        internal WindowsEventLogger(string sourceName)
        {
            SourceName = sourceName;
        }

        private string SourceName { get; }

        internal override void Write(IList<LogEvent> events)
        {
            foreach (LogEvent logEvent in events)
                Console.Out.Write(SourceName + ": " + _pattern.Format(logEvent) + "\n");
            Console.Out.Flush();
        }
    }
}
