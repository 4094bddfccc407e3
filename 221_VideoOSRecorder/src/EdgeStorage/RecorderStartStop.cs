/*
 * Holds a pair of start and stop times, both fixed in the constructor.
 */
using System;

namespace VideoOS.Recorder.EdgeStorage
{
    internal sealed class RecorderStartStop
    {
        public DateTime StartTime { get; private set; }
        public DateTime StopTime { get; private set; }

        public RecorderStartStop(DateTime startTime, DateTime stopTime)
        {
            StartTime = startTime;
            StopTime = stopTime;
        }
    }
}
