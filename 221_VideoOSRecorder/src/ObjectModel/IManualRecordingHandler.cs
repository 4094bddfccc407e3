/*
 * Starts manual recording at a given time with a stop timeout in seconds, reporting success as a
 * bool, and stops it at a given time.
 */
using System;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IManualRecordingHandler
    {
        bool StartManualRecording(int manualRecordingStopTimeoutSec, DateTime startTime);

        void StopManualRecording(DateTime stopTime);
    }
}
