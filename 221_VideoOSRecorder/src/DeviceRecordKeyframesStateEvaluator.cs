/*
 * Tracks, per device, whether all frames or only keyframes are recorded. Requests from sources are
 * fed into a nested BooleanStateEvaluator subclass, whose true state means record all frames. The
 * public methods take _lock and turn each request into a ChangeStateRequest or RequestFalseState
 * call. When the base evaluator reports a change, the nested class calls the outer OnStateChanged,
 * which pushes CurrentState to the device's MediaDbConsumers.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    internal sealed class DeviceRecordKeyframesStateEvaluator
    {
        private readonly Guid _deviceId;
        private readonly IDeviceProvider _driverManager;
        /// <summary>
        /// Serializes every call that the public methods make into _startStopEvaluator.
        /// </summary>
        private readonly object _lock = new object();
        private readonly ILogger _logger;
        private readonly StartStopEvaluator _startStopEvaluator;

        /// <summary>
        /// Uses the shared DeviceStateManager.LoggerRecordKeyframesState; the internal overload
        /// lets a different ILogger be supplied.
        /// </summary>
        public DeviceRecordKeyframesStateEvaluator(Guid deviceId, IDeviceProvider driverManager)
            : this(deviceId, driverManager, DeviceStateManager.LoggerRecordKeyframesState)
        {
        }

        internal DeviceRecordKeyframesStateEvaluator(Guid deviceId, IDeviceProvider driverManager, ILogger logger)
        {
            _deviceId = deviceId;
            _driverManager = driverManager;
            _logger = logger;

            // Created after _deviceId, _driverManager and _logger are set, because its callback
            // reads them through OnStateChanged.
            _startStopEvaluator = new StartStopEvaluator(this);
        }

        public void RemoveSource(SourceSpecifier source)
        {
            _logger.LogDebug("Device: {DeviceId}, RemoveSource(). Source: {Source}", _deviceId, source);
            lock (_lock)
            {
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(useSecondarySourceIdentifiers: false); // To handle case where the user changes the setting for the action while recording.
                _startStopEvaluator.RequestFalseState(source, null, comparer);
            }
        }

        public void SetTransactionId(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            lock (_lock)
            {
                _startStopEvaluator.SetTransactionId(sourceSpecifier, transactionId);
            }
        }

        public void RequestRecordAllFrames(SourceSpecifier sourceSpecifier)
        {
            lock (_lock)
            {
                // Sends a true request with Guid.Empty as transaction id and no event args. True
                // is the record-all-frames value that OnStateChanged passes to SetRecordAllFrames.
                _startStopEvaluator.ChangeStateRequest(sourceSpecifier, Guid.Empty, true, null);
            }
        }

        public void RequestRecordKeyframesOnly(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            lock (_lock)
            {
                // Requests false, meaning keyframes only, for this source, tagged with the
                // caller's transaction id.
                _startStopEvaluator.ChangeStateRequest(sourceSpecifier, transactionId, false, null);
            }
        }

        public void RequestRecordKeyframesOnlyIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier)
        {
            lock (_lock)
            {
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(useSecondarySourceIdentifiers: false);
                // Unlike RequestRecordKeyframesOnly, this matches the source with secondary
                // identifiers turned off in the comparer, and it carries no transaction id.
                _startStopEvaluator.RequestFalseState(sourceSpecifier, null, comparer);
            }
        }

        private void OnStateChanged()
        {
            _logger.LogDebug("Device: {DeviceId}, Setting record all frames state. New state: {NewState}", _deviceId, _startStopEvaluator.CurrentState);

            // If GetDevice returns null, the new state stays in the evaluator but nothing is sent
            // to a device.
            IDevice device = _driverManager.GetDevice(_deviceId);
            device?.MediaDbConsumers.SetRecordAllFrames(_startStopEvaluator.CurrentState);
        }

        private class StartStopEvaluator : BooleanStateEvaluator
        {
            private readonly DeviceRecordKeyframesStateEvaluator _parent;

            public StartStopEvaluator(DeviceRecordKeyframesStateEvaluator parent)
            {
                _parent = parent;
            }

            protected override void OnStateChanged(EventArgs e)
            {
                _parent.OnStateChanged();
            }
        }
    }
}
