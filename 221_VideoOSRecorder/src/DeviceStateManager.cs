/*
 * Holds one state evaluator per device for each of six concerns: patrolling, recording, video
 * feed, recording framerate, live framerate, and all frames versus keyframes. Each concern has its
 * own Hashtable keyed by device id. The Register…TransactionId and Request… methods look up or
 * lazily create the device's evaluator and pass the request on. Start, pause and record-all-frames
 * requests first check that the device exists and is started; stop, resume, keyframes-only and
 * registration calls do not. Each map is guarded by locking the map itself, and source-wide clears
 * walk every evaluator in a map.
 */
using System;
using System.Collections;

using Microsoft.Extensions.Logging;

using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    // Class for holding the state of Device related requests - patrolling/recording.
    internal sealed class DeviceStateManager : IDeviceStateManager
    {
        /// <summary>
        /// Chooses which of the two framerate maps GetDeviceFramerateStateEvaluator uses; any other
        /// value makes it return null.
        /// </summary>
        public enum FramerateType
        {
            Live = 0,
            Recording = 1
        }

        /// <summary>
        /// Shared static loggers, one per concern, created from the process logger factory.
        /// DeviceRecordingStateEvaluator and DeviceRecordKeyframesStateEvaluator log through these
        /// rather than their own.
        /// </summary>
        public static ILogger LoggerFeedState = Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("DeviceFeedState");
        public static ILogger LoggerRecordingState = Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("DeviceRecordingState");
        public static ILogger LoggerFramerateState = Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("DeviceFramerateState");
        public static ILogger LoggerPatrollingState = Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("DevicePatrollingState");
        public static ILogger LoggerRecordKeyframesState = Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("DeviceRecordKeyframesState");

        /// <summary>
        /// Passed only to DevicePatrollingStateEvaluator; no other evaluator created here receives
        /// it.
        /// </summary>
        private IRecorderEnvironment _recorderEnvironment;
        /// <summary>
        /// Supplies Engine.DriverManager for the started-device checks and is handed to the
        /// recording, framerate and patrolling evaluators.
        /// </summary>
        private Recorder _recorder;

        /// <summary>
        /// Each map goes from a device Guid, boxed as the key, to that device's evaluator. The map
        /// object itself is the lock for every read, insert, removal and enumeration of that map.
        /// </summary>
        private Hashtable _patrollingStateMap;
        private Hashtable _recordingStateMap;
        private Hashtable _feedStateMap;
        private Hashtable _recordingFramerateStateMap;
        private Hashtable _liveFramerateStateMap;
        private Hashtable _recordKeyframesOnlyStateMap;

        internal DeviceStateManager(IRecorderEnvironment recorderEnvironment, Recorder recorder)
        {
            _recorderEnvironment = recorderEnvironment;
            _recorder = recorder;

            _recordingStateMap = new Hashtable();
            _feedStateMap = new Hashtable();
            _recordingFramerateStateMap = new Hashtable();
            _liveFramerateStateMap = new Hashtable();
            _patrollingStateMap = new Hashtable();
            _recordKeyframesOnlyStateMap = new Hashtable();
        }

        /// <summary>
        /// Removes each map's entry under that map's lock, one map at a time, so another thread may
        /// briefly see the device in some maps and not in others. A later Get… call for the device
        /// creates a new evaluator.
        /// </summary>
        public void RemoveDevice(Guid deviceId)
        {
            lock(_patrollingStateMap)
            {
                _patrollingStateMap.Remove(deviceId);
            }
            lock(_recordingStateMap)
            {
                _recordingStateMap.Remove(deviceId);
            }
            lock(_feedStateMap)
            {
                _feedStateMap.Remove(deviceId);
            }
            lock(_recordingFramerateStateMap)
            {
                _recordingFramerateStateMap.Remove(deviceId);
            }
            lock(_liveFramerateStateMap)
            {
                _liveFramerateStateMap.Remove(deviceId);
            }
            lock(_recordKeyframesOnlyStateMap)
            {
                _recordKeyframesOnlyStateMap.Remove(deviceId);
            }
        }

        /// <summary>
        /// Clears the source from each concern in a fixed order, each under its own map lock; the
        /// six clears are not atomic as a group.
        /// </summary>
        public void ClearAllBySource(SourceSpecifier sourceSpecifier)
        {
            ClearPatrollingBySource(sourceSpecifier);
            ClearRecordingBySource(sourceSpecifier);
            ClearFeedBySource(sourceSpecifier);
            ClearRecordingFramerateBySource(sourceSpecifier);
            ClearFramerateBySource(sourceSpecifier);
            ClearRecordKeyframesOnlyBySource(sourceSpecifier);
        }

        /// <summary>
        /// Holding the map lock during the foreach keeps the Get… methods and RemoveDevice from
        /// changing the Hashtable mid-enumeration. RemoveSource on the shown evaluators then takes
        /// the evaluator's own lock nested inside the map lock.
        /// </summary>
        public void ClearPatrollingBySource(SourceSpecifier sourceSpecifier)
        {
            lock(_patrollingStateMap)
            {
                foreach(DictionaryEntry entry in _patrollingStateMap)
                {
                    DevicePatrollingStateEvaluator patrolling = (DevicePatrollingStateEvaluator)entry.Value;
                    patrolling.RemoveSource(sourceSpecifier);
                }
            }
        }

        /// <summary>
        /// Same pattern for recording; DeviceRecordingStateEvaluator.RemoveSource stamps the
        /// resulting stop with the current UTC time.
        /// </summary>
        public void ClearRecordingBySource(SourceSpecifier sourceSpecifier)
        {
            lock(_recordingStateMap)
            {
                foreach(DictionaryEntry entry in _recordingStateMap)
                {
                    DeviceRecordingStateEvaluator recording = (DeviceRecordingStateEvaluator)entry.Value;
                    recording.RemoveSource(sourceSpecifier);
                }
            }
        }

        /// <summary>
        /// Same pattern for the video feed map.
        /// </summary>
        public void ClearFeedBySource(SourceSpecifier sourceSpecifier)
        {
            lock (_feedStateMap)
            {
                foreach (DictionaryEntry entry in _feedStateMap)
                {
                    DeviceFeedStateEvaluator feed = (DeviceFeedStateEvaluator)entry.Value;
                    feed.RemoveSource(sourceSpecifier);
                }
            }
        }

        /// <summary>
        /// Covers the recording framerate map only.
        /// </summary>
        public void ClearRecordingFramerateBySource(SourceSpecifier sourceSpecifier)
        {
            lock(_recordingFramerateStateMap)
            {
                foreach(DictionaryEntry entry in _recordingFramerateStateMap)
                {
                    DeviceRecordingFramerateStateEvaluator recordingFramerate = (DeviceRecordingFramerateStateEvaluator)entry.Value;
                    recordingFramerate.RemoveSource(sourceSpecifier);
                }
            }
        }
        /// <summary>
        /// Despite the generic name, this walks the live framerate map only.
        /// </summary>
        public void ClearFramerateBySource(SourceSpecifier sourceSpecifier)
        {
            lock(_liveFramerateStateMap)
            {
                foreach(DictionaryEntry entry in _liveFramerateStateMap)
                {
                    DeviceFramerateStateEvaluator framerate = (DeviceFramerateStateEvaluator)entry.Value;
                    framerate.RemoveSource(sourceSpecifier);
                }
            }
        }

        /// <summary>
        /// Same pattern; each DeviceRecordKeyframesStateEvaluator turns the removal into a false
        /// request, which means keyframes only.
        /// </summary>
        public void ClearRecordKeyframesOnlyBySource(SourceSpecifier sourceSpecifier)
        {
            lock(_recordKeyframesOnlyStateMap)
            {
                foreach(DictionaryEntry entry in _recordKeyframesOnlyStateMap)
                {
                    DeviceRecordKeyframesStateEvaluator recordKeyframesOnly = (DeviceRecordKeyframesStateEvaluator)entry.Value;
                    recordKeyframesOnly.RemoveSource(sourceSpecifier);
                }
            }
        }


        //
        // Recording (all device related state)
        //
        public void RegisterRecordingTransactionId(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId)
        {
            LoggerRecordingState.LogDebug("Device: {DeviceId}, RegisterRecordingTransactionId(). Source: {Source}, TransactionId: {TransactionId}", deviceId, sourceSpecifier, transactionId);
            // Creates the evaluator if needed, so a transaction id can be registered before any
            // start request for the device.
            DeviceRecordingStateEvaluator recording = GetDeviceRecordingStateEvaluator(deviceId);
            recording.SetRecordingTransactionId(sourceSpecifier, transactionId);
        }

        public void RequestStartDeviceRecording(SourceSpecifier sourceSpecifier, Guid deviceId, DateTime commitTimeStamp)
        {
            LoggerRecordingState.LogDebug("Device: {DeviceId}, RequestStartDeviceRecording(). Source: {Source}", deviceId, sourceSpecifier);
            // A missing or unstarted device makes the start request a silent no-op, and no
            // evaluator is created.
            Device d = _recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
            if (d == null || !d.IsStarted)
            {
                return;
            }

            // Reached only for a started device; the evaluator is created on the first such
            // request.
            DeviceRecordingStateEvaluator recording = GetDeviceRecordingStateEvaluator(deviceId);
            recording.RequestStartRecording(sourceSpecifier, commitTimeStamp);
        }

        public void RequestStopDeviceRecording(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId, DateTime endTimeStamp)
        {
            LoggerRecordingState.LogDebug("Device: {DeviceId}, RequestStopDeviceRecording(). Source: {Source}, TransactionId: {TransactionId}", deviceId, sourceSpecifier, transactionId);
            // Stop has no device check, so a stop for a device with no entry still creates and
            // stores a new evaluator.
            DeviceRecordingStateEvaluator recording = GetDeviceRecordingStateEvaluator(deviceId);
            recording.RequestStopRecording(sourceSpecifier, transactionId, endTimeStamp);
        }
        public void RequestStopDeviceRecordingIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier, Guid deviceId, DateTime endTimeStamp)
        {
            LoggerRecordingState.LogDebug("Device: {DeviceId}, RequestStopDeviceRecordingIgnoreSecondaryIdentifiers(). Source: {Source}", deviceId, sourceSpecifier);
            // Passes only the end timestamp; no transaction id is involved in this form of stop.
            DeviceRecordingStateEvaluator recording = GetDeviceRecordingStateEvaluator(deviceId);
            recording.RequestStopRecordingIgnoreSecondaryIdentifiers(sourceSpecifier, endTimeStamp);
        }

        /// <summary>
        /// Get-or-create under the map lock. The indexer yields null for a missing key and the
        /// as-cast yields null for a wrong type, and either way a new evaluator is stored. Two
        /// callers racing on the same device therefore get the same instance.
        /// </summary>
        private DeviceRecordingStateEvaluator GetDeviceRecordingStateEvaluator(Guid deviceId)
        {
            DeviceRecordingStateEvaluator recording;
            lock (_recordingStateMap)
            {
                recording = _recordingStateMap[deviceId] as DeviceRecordingStateEvaluator;
                if (recording == null)
                {
                    recording = new DeviceRecordingStateEvaluator(_recorder, deviceId);
                    _recordingStateMap[deviceId] = recording;
                }
            }
            // Returned after the map lock is released, so the caller's request takes the
            // evaluator's lock without the map lock held.
            return recording;
        }

        //
        // Video
        //
        public void RegisterFeedTransactionId(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId)
        {
            LoggerFeedState.LogDebug("Device: {DeviceId}, RegisterFeedTransactionId(). Source: {Source}, TransactionId: {TransactionId}", deviceId, sourceSpecifier, transactionId);
            DeviceFeedStateEvaluator feed = GetDeviceFeedStateEvaluator(deviceId);
            feed.SetFeedTransactionId(sourceSpecifier, transactionId);
        }

        public void RequestStartDeviceFeed(SourceSpecifier sourceSpecifier, Guid deviceId)
        {
            LoggerFeedState.LogDebug("Device: {DeviceId}, RequestStartDeviceFeed(). Source: {Source}, ", deviceId, sourceSpecifier);
            // Unlike the other start checks, this one logs at information level which of the two
            // conditions failed.
            Device d = _recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
            if (d == null || !d.IsStarted)
            {
                if (d == null)
                {
                    LoggerFeedState.LogInformation("Device: {DeviceId}, RequestStartDeviceFeed(). Device is null", deviceId);
                }
                else
                {
                    LoggerFeedState.LogInformation("Device: {DeviceId}, RequestStartDeviceFeed(). Device is not started", deviceId);
                }

                return;
            }

            DeviceFeedStateEvaluator feed = GetDeviceFeedStateEvaluator(deviceId);
            feed.RequestStartFeed(sourceSpecifier);
        }

        public void RequestStopDeviceFeed(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId)
        {
            LoggerFeedState.LogDebug("Device: {DeviceId}, RequestStopDeviceFeed(). Source: {Source}, TransactionId: {TransactionId}", deviceId, sourceSpecifier, transactionId);
            // Like the recording stop, this has no device check and may create the evaluator.
            DeviceFeedStateEvaluator feed = GetDeviceFeedStateEvaluator(deviceId);
            feed.RequestStopFeed(sourceSpecifier, transactionId);
        }

        public void RequestStopDeviceFeedIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier, Guid deviceId)
        {
            LoggerFeedState.LogDebug("Device: {DeviceId}, RequestStopDeviceFeedIgnoreSecondaryIdentifiers(). Source: {Source}", deviceId, sourceSpecifier);
            DeviceFeedStateEvaluator feed = GetDeviceFeedStateEvaluator(deviceId);
            feed.RequestStopFeedIgnoreSecondaryIdentifiers(sourceSpecifier);
        }

        private DeviceFeedStateEvaluator GetDeviceFeedStateEvaluator(Guid deviceId)
        {
            DeviceFeedStateEvaluator feed;
            lock (_feedStateMap)
            {
                feed = _feedStateMap[deviceId] as DeviceFeedStateEvaluator;
                if (feed == null)
                {
                    // The feed evaluator is built from the device id alone, without the recorder.
                    feed = new DeviceFeedStateEvaluator(deviceId);
                    _feedStateMap[deviceId] = feed;
                }
            }
            return feed;
        }

        //
        // Framerate (ImageEvent)
        //
        public void RegisterFramerateTransactionId(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId, FramerateType type)
        {
            LoggerFramerateState.LogDebug("Device: {DeviceId}, Type: {Type}, RegisterFramerateTransactionId(). Source: {Source}, TransactionId: {TransactionId}", deviceId, type, sourceSpecifier, transactionId);
            // The type picks the live or recording framerate map through
            // GetDeviceFramerateStateEvaluator.
            FramerateStateEvaluatorBase framerate = GetDeviceFramerateStateEvaluator(deviceId,type);
            framerate.SetFramerateTransactionId(sourceSpecifier, transactionId);
        }

        public void RequestStartFramerate(SourceSpecifier sourceSpecifier, Guid deviceId, double framerate, FramerateType type)
        {
            LoggerFramerateState.LogDebug("Device: {DeviceId}, Type: {Type}, RequestStartFramerate(). Source: {Source}", deviceId, type, sourceSpecifier);
            // Uses the same started-device gate as the other start requests; the framerate value
            // is passed on unchanged.
            Device d = _recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
            if (d == null || !d.IsStarted)
            {
                return;
            }

            FramerateStateEvaluatorBase s = GetDeviceFramerateStateEvaluator(deviceId,type);
            s.RequestStartFramerate(sourceSpecifier, framerate);
        }

        public void RequestStopFramerate(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId, FramerateType type)
        {
            LoggerFramerateState.LogDebug("Device: {DeviceId}, Type: {Type}, RequestStopFramerate(). Source: {Source}, TransactionId: {TransactionId}", deviceId, type, sourceSpecifier, transactionId);
            // Runs without a device check and creates the evaluator of the given type if absent.
            FramerateStateEvaluatorBase framerate = GetDeviceFramerateStateEvaluator(deviceId,type);
            framerate.RequestStopFramerate(sourceSpecifier, transactionId);
        }

        public void RequestStopFramerateIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId, FramerateType type)
        {
            LoggerFramerateState.LogDebug("Device: {DeviceId}, Type: {Type}, RequestStopFramerateIgnoreSecondaryIdentifiers(). Source: {Source}, TransactionId: {TransactionId}", deviceId, type, sourceSpecifier, transactionId);
            FramerateStateEvaluatorBase framerate = GetDeviceFramerateStateEvaluator(deviceId, type);
            framerate.RequestStopFramerateIgnoreSecondaryIdentifiers(sourceSpecifier);
        }

        /// <summary>
        /// Each case locks and fills only its own map, so live and recording framerate for one
        /// device are separate evaluators behind the common FramerateStateEvaluatorBase.
        /// </summary>
        private FramerateStateEvaluatorBase GetDeviceFramerateStateEvaluator(Guid deviceId, FramerateType type)
        {
            switch(type)
            {
                case FramerateType.Live:
                {
                    DeviceFramerateStateEvaluator live;
                    lock(_liveFramerateStateMap)
                    {
                        live = _liveFramerateStateMap[deviceId] as DeviceFramerateStateEvaluator;
                        if(live == null)
                        {
                            live = new DeviceFramerateStateEvaluator(_recorder, deviceId);
                            _liveFramerateStateMap[deviceId] = live;
                        }
                    }
                    return live;
                }
                case FramerateType.Recording:
                {
                    DeviceRecordingFramerateStateEvaluator recording;

                    lock(_recordingFramerateStateMap)
                    {
                        recording = _recordingFramerateStateMap[deviceId] as DeviceRecordingFramerateStateEvaluator;
                        if(recording == null)
                        {
                            recording = new DeviceRecordingFramerateStateEvaluator(_recorder, deviceId);
                            _recordingFramerateStateMap[deviceId] = recording;
                        }
                    }
                    return recording;
                }
                default:
                    break;
            }
            // Reached only for a FramerateType outside Live and Recording, for example the integer
            // 2 cast to the enum.
            return null;
        }


        //
        // Patrolling
        //
        public void RegisterPatrollingTransactionId(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId)
        {
            // Apart from the resume-ignoring-secondary-identifiers call, the patrolling methods
            // write no log entry of their own.
            DevicePatrollingStateEvaluator patrolling = GetDevicePatrollingStateEvaluator(deviceId);
            patrolling.SetPatrollingTransactionId(sourceSpecifier, transactionId);
        }

        /// <summary>
        /// schemaId and priority go straight to the evaluator; this class does not interpret them.
        /// </summary>
        public void RequestStartDevicePatrolling(SourceSpecifier sourceSpecifier, Guid deviceId, Guid schemaId, int priority)
        {
            Device d = _recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
            if (d == null || !d.IsStarted)
            {
                return;
            }

            DevicePatrollingStateEvaluator patrolling = GetDevicePatrollingStateEvaluator(deviceId);
            patrolling.RequestStartPatrolling(sourceSpecifier, schemaId, priority);
        }
        public void RequestStopDevicePatrolling(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId)
        {
            DevicePatrollingStateEvaluator patrolling = GetDevicePatrollingStateEvaluator(deviceId);
            patrolling.RequestStopPatrolling(sourceSpecifier, transactionId);
        }
        public void RequestStopDevicePatrollingIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier, Guid deviceId)
        {
            DevicePatrollingStateEvaluator patrolling = GetDevicePatrollingStateEvaluator(deviceId);
            patrolling.RequestStopPatrollingIgnoreSecondaryIdentifiers(sourceSpecifier);
        }

        /// <summary>
        /// Pause and resume use their own transaction id, set through a separate call from the
        /// start/stop id in RegisterPatrollingTransactionId.
        /// </summary>
        public void RegisterPatrollingPauseResumeTransactionId(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId)
        {
            DevicePatrollingStateEvaluator patrolling = GetDevicePatrollingStateEvaluator(deviceId);
            patrolling.SetPauseResumeTransactionId(sourceSpecifier, transactionId);
        }
        /// <summary>
        /// Pause is gated on a started device like a start request, while the resume methods below
        /// are not.
        /// </summary>
        public void RequestPauseDevicePatrolling(SourceSpecifier sourceSpecifier, Guid deviceId)
        {
            Device d = _recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
            if (d == null || !d.IsStarted)
            {
                return;
            }

            DevicePatrollingStateEvaluator patrolling = GetDevicePatrollingStateEvaluator(deviceId);
            patrolling.RequestPausePatrolling(sourceSpecifier);
        }
        public void RequestResumeDevicePatrolling(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId)
        {
            DevicePatrollingStateEvaluator patrolling = GetDevicePatrollingStateEvaluator(deviceId);
            patrolling.RequestResumePatrolling(sourceSpecifier, transactionId);
        }
        public void RequestResumeDevicePatrollingIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier, Guid deviceId)
        {
            LoggerPatrollingState.LogDebug("Device: {DeviceId}, RequestResumeDevicePatrollingIgnoreSecondaryIdentifiers(). Source: {Source}", deviceId, sourceSpecifier);
            DevicePatrollingStateEvaluator patrolling = GetDevicePatrollingStateEvaluator(deviceId);
            patrolling.RequestResumePatrollingIgnoreSecondaryIdentifiers(sourceSpecifier);
        }

        /// <summary>
        /// Same get-or-create pattern as the other maps, guarded by _patrollingStateMap.
        /// </summary>
        private DevicePatrollingStateEvaluator GetDevicePatrollingStateEvaluator(Guid deviceId)
        {
            DevicePatrollingStateEvaluator patrolling;
            lock (_patrollingStateMap)
            {
                patrolling = _patrollingStateMap[deviceId] as DevicePatrollingStateEvaluator;
                if (patrolling == null)
                {
                    // The patrolling evaluator is the only one given _recorderEnvironment.
                    patrolling = new DevicePatrollingStateEvaluator(_recorderEnvironment, _recorder, deviceId);
                    _patrollingStateMap[deviceId] = patrolling;
                }
            }
            return patrolling;
        }

        //
        // Record keyframes / All frames. (Related to post alarm recording on a motion only alarm)
        //
        public void RegisterRecordKeyframesOnlyTransactionId(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId)
        {
            LoggerRecordKeyframesState.LogDebug("Device: {DeviceId}, RegisterRecordKeyframesOnlyTransactionId(). Source: {Source}, TransactionId: {TransactionId}", deviceId, sourceSpecifier, transactionId);
            DeviceRecordKeyframesStateEvaluator recordKeyframes = GetDeviceRecordKeyframesStateEvaluator(deviceId);
            recordKeyframes.SetTransactionId(sourceSpecifier, transactionId);
        }

        /// <summary>
        /// Record-all-frames is the true state of DeviceRecordKeyframesStateEvaluator, so it is
        /// gated on a started device like the other starts.
        /// </summary>
        public void RequestRecordAllFrames(SourceSpecifier sourceSpecifier, Guid deviceId)
        {
            LoggerRecordKeyframesState.LogDebug("Device: {DeviceId}, RequestRecordAllFrames(). Source: {Source}", deviceId, sourceSpecifier);
            Device d = _recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
            if (d == null || !d.IsStarted)
            {
                return;
            }

            DeviceRecordKeyframesStateEvaluator recordKeyframes = GetDeviceRecordKeyframesStateEvaluator(deviceId);
            recordKeyframes.RequestRecordAllFrames(sourceSpecifier);
        }

        /// <summary>
        /// Keyframes-only is the false state and, like the stop requests, runs without a device
        /// check.
        /// </summary>
        public void RequestRecordKeyframesOnly(SourceSpecifier sourceSpecifier, Guid deviceId, Guid transactionId)
        {
            LoggerRecordKeyframesState.LogDebug("Device: {DeviceId}, RequestRecordKeyframesOnly(). Source: {Source}, TransactionId: {TransactionId}", deviceId, sourceSpecifier, transactionId);
            DeviceRecordKeyframesStateEvaluator recordKeyframes = GetDeviceRecordKeyframesStateEvaluator(deviceId);
            recordKeyframes.RequestRecordKeyframesOnly(sourceSpecifier, transactionId);
        }

        public void RequestRecordKeyframesOnlyIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier, Guid deviceId)
        {
            LoggerRecordKeyframesState.LogDebug("Device: {DeviceId}, RequestRecordKeyframesOnlyIgnoreSecondaryIdentifiers(). Source: {Source}", deviceId, sourceSpecifier);
            DeviceRecordKeyframesStateEvaluator recordKeyframes = GetDeviceRecordKeyframesStateEvaluator(deviceId);
            // Passes no transaction id, because the evaluator matches the source with secondary
            // identifiers turned off.
            recordKeyframes.RequestRecordKeyframesOnlyIgnoreSecondaryIdentifiers(sourceSpecifier);
        }

        private DeviceRecordKeyframesStateEvaluator GetDeviceRecordKeyframesStateEvaluator(Guid deviceId)
        {
            DeviceRecordKeyframesStateEvaluator recordKeyframes;
            lock (_recordKeyframesOnlyStateMap)
            {
                recordKeyframes = _recordKeyframesOnlyStateMap[deviceId] as DeviceRecordKeyframesStateEvaluator;
                if (recordKeyframes == null)
                {
                    // This evaluator takes the DriverManager directly rather than the recorder and
                    // uses its default logger.
                    recordKeyframes = new DeviceRecordKeyframesStateEvaluator(deviceId, _recorder.Engine.DriverManager);
                    _recordKeyframesOnlyStateMap[deviceId] = recordKeyframes;
                }
            }
            return recordKeyframes;
        }
    }
}
