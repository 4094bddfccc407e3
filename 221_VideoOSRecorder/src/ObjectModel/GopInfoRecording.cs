/*
 * Records one registration of recorded frames: when it was registered, when it expires and how
 * many frames it carried. The values are set only in the constructor. DebuggerDisplay formats them
 * with invariant culture and millisecond timestamps.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Recorder.ObjectModel
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    internal sealed class GopInfoRecording
    {
        internal string DebuggerDisplay =>
            FormattableString.Invariant($"{nameof(GopInfoRecording)}. {RegisteredTime:yyyy-MM-dd HH:mm:ss.fff}, {Expiry:yyyy-MM-dd HH:mm:ss.fff}, {RecordedFrames}");

        public GopInfoRecording(DateTime registeredTime, DateTime expiry, int recordedFrames)
        {
            RegisteredTime = registeredTime;
            Expiry = expiry;
            RecordedFrames = recordedFrames;
        }

        public DateTime RegisteredTime { get; private set; }
        public DateTime Expiry { get; private set; }
        public int RecordedFrames { get; private set; }
    }
}
