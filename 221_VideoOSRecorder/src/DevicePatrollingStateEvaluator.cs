/*
 * Controls PTZ patrolling for one device from two independent sets of requests. A sorted stack of
 * start requests, ordered by priority and then creation time, chooses which patrol schema should
 * run. A boolean set of pause requests holds patrolling while any pause remains. Each public
 * method locks this instance and forwards to one of the two evaluators. Their change hooks call
 * back into OnStartStopStateChanged and OnPauseResumeStateChanged, which share _requestedState,
 * _activeState and _isPatrollingPaused to decide whether the PTZ provider starts, stops, pauses or
 * resumes the patrol.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;
using VideoOS.Recorder;

namespace VideoOS.Recorder
{
    /// <summary>
    /// This class will manage patrolling requests from VideoOS and other clients.
    /// </summary>
    internal sealed class DevicePatrollingStateEvaluator
    {
        #region Private Fields

        /// <summary>
        /// Used here only to reach the logger; patrol commands go through _recorder.PtzProvider.
        /// </summary>
        private IRecorderEnvironment _recorderEnvironment;
        private Recorder _recorder;
        private Guid _deviceId;

        /// <summary>
        /// The patrol last started on the device, or null when none runs. It stays set while
        /// paused.
        /// </summary>
        private PatrollingState _activeState;
        /// <summary>
        /// The current winner of the start/stop stack. It is updated even while paused so that
        /// resume can act on the latest request.
        /// </summary>
        private PatrollingState _requestedState;
        /// <summary>
        /// Mirrors the pause evaluator's state. It changes only when that state flips.
        /// </summary>
        private bool _isPatrollingPaused;

        private StartStopEvaluator _startStopEvaluator;
        private PauseResumeEvaluator _pauseResumeEvaluator;

        #endregion

        private ILogger Logger
        {
            get
            {
                return _recorderEnvironment.PtzProvider.Logger;
            }
        }

        internal DevicePatrollingStateEvaluator(IRecorderEnvironment recorderEnvironment, Recorder recorder, Guid deviceId)
        {
            if (recorderEnvironment == null)
            {
                throw new ArgumentNullException("recorderEnvironment");
            }
            if (recorder == null)
            {
                throw new ArgumentNullException("recorder");
            }

            _recorderEnvironment = recorderEnvironment;
            _recorder = recorder;
            _deviceId = deviceId;
            _startStopEvaluator = new StartStopEvaluator(this);
            _pauseResumeEvaluator = new PauseResumeEvaluator(this);
        }

        /// <summary>
        /// If a source triggers a command, it needs to be resolved. This method will remove the request from
        /// the list, so a new command or reset command can be triggered.
        /// </summary>
        /// <param name="sourceSpecifier">
        /// The source that triggered the command.
        /// </param>
        public void RemoveSource(SourceSpecifier sourceSpecifier)
        {
            // The level check skips the LogDebug call entirely when debug logging is off.
            if (Logger.IsEnabled(LogLevel.Debug))
            {
                Logger.LogDebug("DevicePatrollingStateEvaluator: RemoveSource(). Device: {DeviceId}, Source: {Source}", _deviceId, sourceSpecifier);
            }

            lock (this)
            {
                // SecondarySourceIdentifiers is excluded since a RuleRemove can come after a RuleModify, where SecondarySourceIdentifiers is
                // changed compared to the Start command.
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(false);

                // A removed source gives up both its start requests and its pause requests,
                // matched without secondary identifiers.
                _startStopEvaluator.RequestCancelState(sourceSpecifier, comparer);
                // Null event args are passed because the pause evaluator's hooks do not use them.
                _pauseResumeEvaluator.RequestFalseState(sourceSpecifier, null, comparer);
            }
        }

        public void SetPatrollingTransactionId(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            if (Logger.IsEnabled(LogLevel.Debug))
            {
                Logger.LogDebug("DevicePatrollingStateEvaluator: SetPatrollingTransactionId(). Device: {DeviceId}, Source: {Source}, TransactionId: {TransactionId}", _deviceId, sourceSpecifier, transactionId);
            }

            lock (this)
            {
                // Only start requests are stamped here; pause requests get their id through
                // SetPauseResumeTransactionId.
                _startStopEvaluator.SetTransactionId(sourceSpecifier, transactionId);
            }
        }

        public void RequestStartPatrolling(SourceSpecifier sourceSpecifier, Guid schemaId, int priority)
        {
            if (Logger.IsEnabled(LogLevel.Debug))
            {
                Logger.LogDebug("DevicePatrollingStateEvaluator: RequestStartPatrolling(). Device: {DeviceId}, Source: {Source}, SchemaId: {SchemaId}", _deviceId, sourceSpecifier, schemaId);
            }

            lock (this)
            {
                // A new request starts with Guid.Empty. SetPatrollingTransactionId later stamps
                // the id that RequestStopPatrolling passes back.
                _startStopEvaluator.RequestNewState(sourceSpecifier, Guid.Empty, new PatrollingState(schemaId, priority));
            }
        }

        public void RequestStopPatrolling(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            if (Logger.IsEnabled(LogLevel.Debug))
            {
                Logger.LogDebug("DevicePatrollingStateEvaluator: RequestStopPatrolling(). Device: {DeviceId}, Source: {Source}, TransactionId: {TransactionId}", _deviceId, sourceSpecifier, transactionId);
            }

            lock (this)
            {
                _startStopEvaluator.RequestCancelState(sourceSpecifier, transactionId);
            }
        }

        public void RequestStopPatrollingIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier)
        {
            if (Logger.IsEnabled(LogLevel.Debug))
            {
                Logger.LogDebug("DevicePatrollingStateEvaluator: RequestStopPatrollingIgnoreSecondaryIdentifiers(). Device: {DeviceId}, Source: {Source}", _deviceId, sourceSpecifier);
            }

            lock (this)
            {
                // SecondarySourceIdentifiers is excluded since a RuleRemove can come after a RuleModify, where SecondarySourceIdentifiers is
                // changed compared to the Start command.
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(false);

                // Unlike RemoveSource, this leaves the source's pause requests in place.
                _startStopEvaluator.RequestCancelState(sourceSpecifier, comparer);
            }
        }

        public void SetPauseResumeTransactionId(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            if (Logger.IsEnabled(LogLevel.Debug))
            {
                Logger.LogDebug("DevicePatrollingStateEvaluator: SetPauseResumeTransactionId(). Device: {DeviceId}, Source: {Source}, TransactionId: {TransactionId}", _deviceId, sourceSpecifier, transactionId);
            }

            lock (this)
            {
                _pauseResumeEvaluator.SetTransactionId(sourceSpecifier, transactionId);
            }
        }

        public void RequestPausePatrolling(SourceSpecifier sourceSpecifier)
        {
            if (Logger.IsEnabled(LogLevel.Debug))
            {
                Logger.LogDebug("DevicePatrollingStateEvaluator: RequestPausePatrolling(). Device: {DeviceId}, Source: {Source}", _deviceId, sourceSpecifier);
            }

            lock (this)
            {
                // A pause is a true request. The first one from any source flips the state and
                // pauses the device; later ones only add entries.
                _pauseResumeEvaluator.ChangeStateRequest(sourceSpecifier, Guid.Empty, true, null);
            }
        }

        public void RequestResumePatrolling(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            if (Logger.IsEnabled(LogLevel.Debug))
            {
                Logger.LogDebug("DevicePatrollingStateEvaluator: RequestResumePatrolling(). Device: {DeviceId}, Source: {Source}, TransactionId: {TransactionId}", _deviceId, sourceSpecifier, transactionId);
            }

            lock (this)
            {
                // Removes this source's pause entry only when the transaction id matches.
                // Patrolling resumes only once no pause entry of any source remains.
                _pauseResumeEvaluator.ChangeStateRequest(sourceSpecifier, transactionId, false, null);
            }
        }

        public void RequestResumePatrollingIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier)
        {
            lock (this)
            {
                // SecondarySourceIdentifiers is excluded since a RuleRemove can come after a RuleModify, where SecondarySourceIdentifiers is
                // changed compared to the Start command.
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(false);

                // Drops every pause entry of this source, matched without secondary identifiers
                // and whatever its transaction id.
                _pauseResumeEvaluator.RequestFalseState(sourceSpecifier, null, comparer);
            }
        }

        private void OnStartStopStateChanged(IDeviceState originalState, IDeviceState newState)
        {
            // Recorded even while paused, so OnPauseResumeStateChanged can act on the newest
            // winner when patrolling resumes.
            _requestedState = newState as PatrollingState;

            // While paused the device is left alone. A new winner or an emptied stack is settled
            // only on resume.
            if (!_isPatrollingPaused)
            {
                if (_requestedState != null)
                {
                    // PatrollingState.IsChangeRequired always returns true, so any new winner
                    // restarts patrolling with its own schema and priority.
                    if ((_activeState == null) || _activeState.IsChangeRequired(_requestedState))
                    {
                        if (Logger.IsEnabled(LogLevel.Debug))
                        {
                            Logger.LogDebug("DevicePatrollingStateEvaluator: Start patrolling on device. DeviceId: {DeviceId}, SchemaId: {SchemaId}", _deviceId, _requestedState.SchemaId);
                        }

                        _recorder.PtzProvider.StartPatrolling(_deviceId, _requestedState.SchemaId, _requestedState.Priority);
                        _activeState = _requestedState;
                    }
                }
                else
                {
                    // The stack is empty. A stop is sent only if a patrol was actually started.
                    if (_activeState != null)
                    {
                        if (Logger.IsEnabled(LogLevel.Debug))
                        {
                            Logger.LogDebug("DevicePatrollingStateEvaluator: Stop patrolling on device. DeviceId: {DeviceId}", _deviceId);
                        }

                        _recorder.PtzProvider.StopPatrolling(_deviceId);
                        _activeState = null;
                    }
                }
            }
        }

        private void OnPauseResumeStateChanged(bool newState)
        {
            // True while at least one pause request is held.
            _isPatrollingPaused = newState;

            if (_isPatrollingPaused)
            {
                // Pausing with no active patrol sends nothing to the device; only the flag is
                // kept.
                if (_activeState != null)
                {
                    if (Logger.IsEnabled(LogLevel.Debug))
                    {
                        Logger.LogDebug("DevicePatrollingStateEvaluator: Pause patrolling on device. DeviceId: {DeviceId}", _deviceId);
                    }

                    _recorder.PtzProvider.PausePatrolling(_deviceId);
                }
            }
            else
            {
                // Example: patrol A runs, a pause arrives, and a new start request B becomes the
                // stack's winner. On resume _requestedState is B, so B is started instead of
                // resuming A. The != here compares references, because PatrollingState defines no
                // equality of its own.
                if (_requestedState != null)
                {
                    // No patrol was active when the pause was taken, or the winning request
                    // changed during the pause, so patrolling is started rather than resumed.
                    if (_activeState != _requestedState)
                    {
                        if (Logger.IsEnabled(LogLevel.Debug))
                        {
                            Logger.LogDebug("DevicePatrollingStateEvaluator: Start patrolling after resume on device. DeviceId: {DeviceId}, SchemaId: {SchemaId}", _deviceId, _requestedState.SchemaId);
                        }

                        // The winning request is started, replacing any patrol that was paused.
                        _recorder.PtzProvider.StartPatrolling(_deviceId, _requestedState.SchemaId, _requestedState.Priority);
                        _activeState = _requestedState;
                    }
                    else
                    {
                        if (_activeState != null)
                        {
                            if (Logger.IsEnabled(LogLevel.Debug))
                            {
                                Logger.LogDebug("DevicePatrollingStateEvaluator: Resume patrolling on device. DeviceId: {DeviceId}, SchemaId: {SchemaId}", _deviceId, _requestedState.SchemaId);
                            }

                            // The winner is the same object as before the pause, so the paused
                            // patrol continues.
                            _recorder.PtzProvider.ResumePatrolling(_deviceId);
                        }
                    }
                }
                else
                {
                    // Every start request went away during the pause, so the paused patrol is
                    // stopped rather than resumed.
                    if (_activeState != null)
                    {
                        if (Logger.IsEnabled(LogLevel.Debug))
                        {
                            Logger.LogDebug("DevicePatrollingStateEvaluator: Stop patrolling after resume on device. DeviceId: {DeviceId}", _deviceId);
                        }

                        _recorder.PtzProvider.StopPatrolling(_deviceId);
                        _activeState = null;
                    }
                }
            }
        }

        #region Private Classes

        /// <summary>
        /// Start/Stop evaluator class.
        /// </summary>
        private class StartStopEvaluator : StackStateEvaluator
        {
            private DevicePatrollingStateEvaluator _parent;

            /// <summary>
            /// SortedList mode; PatrollingState.CompareTo supplies the ordering between start
            /// requests.
            /// </summary>
            public StartStopEvaluator(DevicePatrollingStateEvaluator parent) : base(StackMode.SortedList)
            {
                _parent = parent;
            }

            protected override void OnStateChanged(IDeviceState originalState, IDeviceState newState)
            {
                _parent.OnStartStopStateChanged(originalState, newState);
            }
        }

        private class PauseResumeEvaluator : BooleanStateEvaluator
        {
            private DevicePatrollingStateEvaluator _parent;

            public PauseResumeEvaluator(DevicePatrollingStateEvaluator parent)
            {
                _parent = parent;
            }

            protected override void OnStateChanged(EventArgs e)
            {
                // Receives the state after the flip. This hook runs only when the pause state
                // actually changed.
                _parent.OnPauseResumeStateChanged(CurrentState);
            }
        }

        private class PatrollingState : IDeviceState
        {
            public Guid SchemaId
            {
                get;
                set;
            }

            public int Priority
            {
                get;
                set;
            }

            /// <summary>
            /// Set when the request is created, so of two requests with equal priority, the one
            /// created first compares as smaller.
            /// </summary>
            private DateTime timeStamp = DateTime.UtcNow;

            public PatrollingState(Guid schemaId, int priority)
            {
                SchemaId = schemaId;
                Priority = priority;
            }

            public bool IsChangeRequired(IDeviceState newState)
            {
                // Always true, so a new winning request is never skipped, even one with the same
                // schema and priority.
                return true;
            }

            #region IDeviceState Members

            /// <summary>
            /// Used by the sorted stack to find the top element.
            /// </summary>
            public int CompareTo(object obj)
            {
                // patrol profiles are sorted first by Priority then timeStamp

                if (obj is PatrollingState ps)
                {
                    // Example: priority 1 compared with priority 2 gives a negative score. Only
                    // equal priorities fall through to the timestamp comparison.
                    int score = Priority.CompareTo(ps.Priority);
                    if (score == 0)
                    {
                        score = timeStamp.CompareTo(ps.timeStamp);
                    }
                    return score;
                }

                // Any other type, null included, throws instead of comparing.
                throw new ArgumentException("object is not a PatrollingState");
            }

            #endregion
        }

        #endregion
    }
}
