/*
 * Contract for controlling recording on a stream. Start and stop are keyed by prebuffer
 * timestamps, manual start returns a bool, and the frame rate can be set to a value or reset.
 */
using System;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for controlling recordings
    /// </summary>
    internal interface IMediaDbConsumer
    {
        void StartRecording(DateTime prebufferTimeStamp);
        void StopRecording(DateTime prebufferTimeStamp);
        bool StartManualRecording(DateTime prebufferTimestamp);
        void StopManualRecording(DateTime stopTimestamp);
        void SetRecordAllFrames(bool value);
        void SetFramerate(double fps);
        void ResetFramerate();
    }
}
