using System;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the manual recording handler
    /// </summary>
    internal sealed class ManualRecordingHandler : IManualRecordingHandler
    {
        private readonly Device _device;
        /// <summary>
        /// MaxValue means no automatic stop is scheduled.
        /// </summary>
        private DateTime _manualRecordingStopTime = DateTime.MaxValue;
        private readonly object _manualRecordingLock = new object();

        /// <summary>
        /// device
        /// </summary>
        public ManualRecordingHandler(Device device)
        {
            _device = device;
        }

        /// <summary>
        /// Starts the recording.
        /// </summary>
        /// <returns>true if recording started. false if already recording</returns>
        public bool StartManualRecording(int manualRecordingStopTimeoutSec, DateTime startTime)
        {
            bool returnValue = true;
            // Starts recording only if the device is not already recording, but the timeout below
            // is still applied or extended.
            if (!_device.IsManualRecording)
            {
                _device.LogDebug(
                    "StartManualRecording() timeout - " + manualRecordingStopTimeoutSec);

                returnValue = _device.MediaDbConsumers.StartManualRecording(startTime);
            }

            // A timeout of zero or less leaves any earlier scheduled stop time unchanged.
            if (manualRecordingStopTimeoutSec > 0)
            {
                lock (_manualRecordingLock)
                {
                    // Example: a 30 s timeout at 12:00:00 UTC schedules the stop for 12:00:30.
                    _manualRecordingStopTime =
                        DateTime.UtcNow +
                        TimeSpan.FromSeconds(manualRecordingStopTimeoutSec);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Stops the recording that was started with StartRecording.
        /// </summary>
        public void StopManualRecording(DateTime stopTime)
        {
            _device.LogDebug("StopManualRecording()");

            lock (_manualRecordingLock)
            {
                // Clearing the deadline first stops CheckStopManualRecording from firing again.
                _manualRecordingStopTime = DateTime.MaxValue;
            }

            _device.MediaDbConsumers.StopManualRecording(stopTime);
        }

        /// <summary>
        /// If timeout has elapsed manual recording will be stopped by invoking 'StopManualRecording' 
        /// </summary>
        public void CheckStopManualRecording()
        {
            lock (_manualRecordingLock)
            {
                // Calls StopManualRecording while still holding the lock; this works because C#
                // locks are reentrant on the same thread.
                if (DateTime.UtcNow >= _manualRecordingStopTime)
                {
                    StopManualRecording(DateTime.UtcNow);
                }
            }
        }
    }
}
