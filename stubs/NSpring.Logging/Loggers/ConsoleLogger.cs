// Stand-in for the NSpring logging library (NSpring.Logging.Loggers.ConsoleLogger): one line a event
// on standard output.
using System;
using System.Collections.Generic;

namespace NSpring.Logging.Loggers
{
    public sealed class ConsoleLogger : Logger
    {
        private readonly OutputPattern _pattern;

        internal ConsoleLogger(string outputPattern)
        {
            _pattern = new OutputPattern(outputPattern);
        }

        internal override void Write(IList<LogEvent> events)
        {
            foreach (LogEvent logEvent in events)
                Console.Out.Write(_pattern.Format(logEvent) + "\n");
            Console.Out.Flush();
        }
    }
}
