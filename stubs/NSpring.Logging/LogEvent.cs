// Stand-in for the NSpring logging library: one logged event.
using System;

namespace NSpring.Logging
{
    internal sealed class LogEvent
    {
        public LogEvent(DateTime timestamp, int? threadId, Level level, string message)
        {
            Timestamp = timestamp;
            ThreadId = threadId;
            Level = level;
            Message = message;
        }

        public DateTime Timestamp { get; }

        public int? ThreadId { get; }

        public Level Level { get; }

        public string Message { get; }
    }
}
