/*
 * Shared core of the live and recording framerate evaluators. Callers add framerate requests per
 * source and cancel them either by source and transaction id or with a looser comparer, all
 * through a sorted request stack. Every public method locks this instance before touching the
 * stack. Whenever the stack reports a new current state, that state goes to
 * OnStartStopStateChanged, which subclasses override to apply or reset the framerate. A request
 * starts with an empty transaction id; SetFramerateTransactionId assigns it later, and
 * RequestStopFramerate must supply that same id.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;
using VideoOS.Recorder;

namespace VideoOS.Recorder
{
    internal abstract class FramerateStateEvaluatorBase
    {
        #region Private Fields

        private StartStopEvaluator _startStopEvaluator;

        #endregion

        /// <summary>
        /// Here it only tags log output with the subclass's kind.
        /// </summary>
        protected abstract DeviceStateManager.FramerateType FramerateType { get; }

        protected Recorder Recorder { get; private set; }
        protected Guid DeviceID { get; private set; }

        internal FramerateStateEvaluatorBase(Recorder recorder, Guid deviceId)
        {
            if (recorder == null)
            {
                throw new ArgumentNullException("recorder");
            }
            Recorder = recorder;

            DeviceID = deviceId;
            _startStopEvaluator = new StartStopEvaluator(this);
        }

        /// <summary>
        /// If a source triggers a command, it needs to be resolved. This method will remove the request from
        /// the sourceList, so a new command or reset command can be triggered.
        /// </summary>
        /// <param name="sourceSpecifier">
        /// The source that triggered the command.
        /// </param>
        public void RemoveSource(SourceSpecifier sourceSpecifier)
        {
            DeviceStateManager.LoggerFramerateState.LogDebug("Device: {DeviceId}, Type: {Type}, RemoveSource(). Source: {Source}", DeviceID, FramerateType, sourceSpecifier);
            lock (this)
            {
                // SecondarySourceIdentifiers is excluded since a RuleRemove can come after a RuleModify, where SecondarySourceIdentifiers is
                // changed compared to the Start command.
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(false);

                _startStopEvaluator.RequestCancelState(sourceSpecifier, comparer);
            }
        }

        public void SetFramerateTransactionId(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            lock (this)
            {
                _startStopEvaluator.SetTransactionId(sourceSpecifier, transactionId);
            }
        }

        public void RequestStartFramerate(SourceSpecifier sourceSpecifier, double framerate)
        {
            lock (this)
            {
                _startStopEvaluator.RequestNewState(sourceSpecifier, Guid.Empty, new FramerateState(framerate));
            }
        }

        public void RequestStopFramerate(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            lock (this)
            {
                _startStopEvaluator.RequestCancelState(sourceSpecifier, transactionId);
            }
        }

        public void RequestStopFramerateIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier)
        {
            lock (this)
            {
                // SecondarySourceIdentifiers is excluded since a RuleRemove can come after a RuleModify, where SecondarySourceIdentifiers is
                // changed compared to the Start command.
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(false);

                _startStopEvaluator.RequestCancelState(sourceSpecifier, comparer);
            }
        }

        /// <summary>
        /// Does nothing by default. Subclasses keep their own active state so that an equal
        /// framerate is not applied again.
        /// </summary>
        protected virtual void OnStartStopStateChanged(IDeviceState originalState, IDeviceState newState)
        {
        }

        #region Private Classes

        /// <summary>
        /// Start/Stop evaluator class.
        /// </summary>
        private class StartStopEvaluator : StackStateEvaluator
        {
            private FramerateStateEvaluatorBase _parent;

            /// <summary>
            /// SortedList mode; FramerateState.CompareTo supplies the ordering between requests.
            /// </summary>
            public StartStopEvaluator(FramerateStateEvaluatorBase parent)
                : base(StackMode.SortedList)
            {
                _parent = parent;
            }

            protected override void OnStateChanged(IDeviceState originalState, IDeviceState newState)
            {
                _parent.OnStartStopStateChanged(originalState, newState);
            }
        }

        /// <summary>
        /// An immutable framerate request. A new one is created for each start request.
        /// </summary>
        protected class FramerateState : IDeviceState
        {
            private double _framerate;
            public double Framerate
            {
                get
                {
                    return _framerate;
                }
            }

            public FramerateState(double framerate)
            {
                _framerate = framerate;
            }

            public bool IsChangeRequired(IDeviceState newState)
            {
                // Casts without checking, so newState must be a FramerateState. Example: active
                // 10.0 with new 10.0 gives false, and new 12.5 gives true.
                return ((FramerateState)newState)._framerate != _framerate;
            }

            #region IDeviceState Members

            public int CompareTo(object obj)
            {
                if (obj is FramerateState)
                {
                    // Orders by framerate alone, so equal rates compare as 0. Example: 5.0
                    // compared with 10.0 gives a negative result.
                    return _framerate.CompareTo(((FramerateState)obj)._framerate);
                }

                // Any other type, null included, throws instead of comparing.
                throw new ArgumentException("object is not a FramerateState");
            }

            #endregion
        }

        #endregion
    }
}
