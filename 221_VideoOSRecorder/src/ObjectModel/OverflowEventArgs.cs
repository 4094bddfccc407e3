/*
 * Event data for an overflow state change of one stream: true when a queue enters overflow, false
 * when it leaves it.
 */
using System;

using VideoOS.Common.Integration.Definition;

namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class OverflowEventArgs : EventArgs
    {
        public bool Overflow { get; private set; }
        public StreamHwid StreamHwid { get; private set; }

        public OverflowEventArgs(StreamHwid streamHwid, bool overflow)
        {
            StreamHwid = streamHwid;
            Overflow = overflow;
        }
    }
}
