using System;

namespace VideoOS.Server
{
    /// <summary>
    /// The server's task handling: the tasks stored for a recording server, as the task component
    /// reads them.
    /// </summary>
    internal sealed partial class TaskHandling
    {
        /// <summary>
        /// A task row as stored: its sequence number (the row id), type, decrypted data, start
        /// time, status details and status.
        /// </summary>
        internal sealed class RawServerTask
        {
            public long SequenceNumber { get; set; }

            public string Type { get; set; }

            public string DataA { get; set; }

            public string DataB { get; set; }

            public DateTime StartTime { get; set; }

            public string StatusDetails { get; set; }

            public int TaskStatus { get; set; }
        }
    }
}
