/*
 * Tracks whether a device should be recording by passing per-source start and stop requests
 * through a nested BooleanStateEvaluator subclass, which forwards its two callbacks to the outer
 * class. Each request carries a RecordingStateEventArgs with a timestamp. A true request starts
 * recording on the started device at that timestamp. A change to the false state stops recording
 * at the timestamp of the request that caused it. Public methods lock on the instance, so their
 * calls into startStopEvaluator are serialized.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.Extensions.Logging;

using VideoOS.Recorder.ObjectModel;


namespace VideoOS.Recorder
{
    internal sealed class DeviceRecordingStateEvaluator
    {
        private Recorder recorder;
        private Guid deviceId;

        private class StartStopEvaluator : BooleanStateEvaluator
        {
            private DeviceRecordingStateEvaluator parent;

            public StartStopEvaluator(DeviceRecordingStateEvaluator parent)
            {
                this.parent = parent;
            }

            /// <summary>
            /// Forwards the base class's true-request hook to the outer OnTrueRequest, which is
            /// where recording is started.
            /// </summary>
            protected override void OnTrueRequest(EventArgs e)
            {
                parent.OnTrueRequest(e);
            }

            protected override void OnStateChanged(EventArgs e)
            {
                parent.OnStateChanged(e);
            }
        }

        private StartStopEvaluator startStopEvaluator;

        /// <summary>
        /// A null recorder is rejected here because both callbacks reach the device through
        /// recorder.Engine.
        /// </summary>
        internal DeviceRecordingStateEvaluator(Recorder recorder, Guid deviceId)
        {
            if (recorder == null)
            {
                throw new ArgumentNullException(nameof(recorder));
            }
            this.recorder = recorder;
            this.deviceId = deviceId;

            startStopEvaluator = new StartStopEvaluator(this);
        }

        public void RemoveSource(SourceSpecifier sourceSpecifier)
        {
            DeviceStateManager.LoggerRecordingState.LogDebug("Device: {DeviceId}, RemoveSource(). Source: {Source}", deviceId, sourceSpecifier);
            lock(this)
            {
                // The caller supplies no timestamp here, so the stop is stamped with the current
                // UTC time.
                DateTime commitTimeStamp = DateTime.UtcNow;
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(useSecondarySourceIdentifiers: false); // To handle case where the user changes the setting for the action while recording.
                startStopEvaluator.RequestFalseState(sourceSpecifier, new RecordingStateEventArgs(commitTimeStamp), comparer);
            }
        }

        public void SetRecordingTransactionId(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            lock(this)
            {
                startStopEvaluator.SetTransactionId(sourceSpecifier, transactionId);
            }
        }
        public void RequestStartRecording(SourceSpecifier sourceSpecifier, DateTime startTimeStamp)
        {
            lock(this)
            {
                // Starting passes Guid.Empty as the transaction id; the start timestamp travels in
                // the event args to OnTrueRequest.
                startStopEvaluator.ChangeStateRequest(sourceSpecifier, Guid.Empty, true, new RecordingStateEventArgs(startTimeStamp));
            }
        }
        public void RequestStopRecording(SourceSpecifier sourceSpecifier, Guid transactionId, DateTime endTimeStamp)
        {
            lock(this)
            {
                // The end timestamp travels in the event args and is used by OnStateChanged if
                // this request turns the state false.
                startStopEvaluator.ChangeStateRequest(sourceSpecifier, transactionId, false, new RecordingStateEventArgs(endTimeStamp));
            }
        }
        public void RequestStopRecordingIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier, DateTime endTimeStamp)
        {
            lock(this)
            {
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(useSecondarySourceIdentifiers: false);
                startStopEvaluator.RequestFalseState(sourceSpecifier, new RecordingStateEventArgs(endTimeStamp), comparer);
            }
        }

        /// <summary>
        /// Carries the commit, start or end time of a request through the base evaluator to
        /// OnTrueRequest and OnStateChanged.
        /// </summary>
        private class RecordingStateEventArgs : EventArgs
        {
            private DateTime timeStamp;

            public RecordingStateEventArgs(DateTime timeStamp)
            {
                this.timeStamp = timeStamp;
            }
            public DateTime TimeStamp
            {
                get { return timeStamp; }
            }
        }

        private void OnTrueRequest(EventArgs e)
        {
            RecordingStateEventArgs ea = e as RecordingStateEventArgs;
            // Formatted only for the debug log, using the invariant culture so the text does not
            // vary by locale.
            string timeFormatted = string.Format(CultureInfo.InvariantCulture, "{0:HH:mm.ss.fff}", ea.TimeStamp);
            DeviceStateManager.LoggerRecordingState.LogDebug("Device: {DeviceId}, Start recording on device. CommitTimeStamp: {CommitTimeStamp}", deviceId, timeFormatted);
            // When GetStartedDevice returns null, the request is logged but no recording is
            // started.
            Device device = recorder.Engine.DriverManager.GetStartedDevice(deviceId);
            if (device != null)
            {
                device.MediaDbConsumers.StartRecording(ea.TimeStamp);
            }
        }

        private void OnStateChanged(EventArgs e)
        {
            RecordingStateEventArgs ea = e as RecordingStateEventArgs;
            DeviceStateManager.LoggerRecordingState.LogDebug("Device: {DeviceId}, Setting recording state for device. New state: {NewState}", deviceId, startStopEvaluator.CurrentState);

            // Only the false state is acted on here; the true side is handled in OnTrueRequest.
            if (!startStopEvaluator.CurrentState)
            {
                DeviceStateManager.LoggerRecordingState.LogDebug("Device: {DeviceId}, Stop recording on device.", deviceId);
                // The device must still be started for the stop to reach MediaDbConsumers;
                // otherwise only the log entries remain.
                Device device = recorder.Engine.DriverManager.GetStartedDevice(deviceId);
                if (device != null)
                {
                    device.MediaDbConsumers.StopRecording(ea.TimeStamp);
                }
            }
        }
    }
}
