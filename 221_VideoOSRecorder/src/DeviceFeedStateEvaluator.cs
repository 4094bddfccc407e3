using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.DriverCommand;
using VideoOS.RecorderService.Data;
using VideoOS.Recorder;
using VideoOS.Common.Integration.Command;
using VideoOS.Platform.Proxy.Recorder;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Platform.Data;

namespace VideoOS.Recorder
{
    /// <summary>
    /// This class will manage the device feed requests from VideoOS and other clients.
    /// </summary>
    internal sealed class DeviceFeedStateEvaluator
    {
        #region Private Fields

        private Guid deviceId;
        private StartStopEvaluator startStopEvaluator;

        #endregion

        internal DeviceFeedStateEvaluator(Guid deviceId)
        {
            this.deviceId = deviceId;
            // Every feed request for this device goes through this single evaluator. The feed is
            // on while any source requests it.
            startStopEvaluator = new StartStopEvaluator(this);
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
            DeviceStateManager.LoggerFeedState.LogDebug("Device: {DeviceId}, RemoveSource(), Source: {Source}", deviceId, sourceSpecifier);
            // Locks this object and then the evaluator's list, in the same order as the other
            // entry points, so the nested locks always nest the same way.
            lock (this)
            {
                // SecondarySourceIdentifiers is excluded since a RuleRemove can come after a RuleModify, where SecondarySourceIdentifiers is
                // changed compared to the Start command.
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(false);

                // Drops the source's requests whatever their transaction ids. If no source
                // remains, a stop-feed command is issued.
                startStopEvaluator.RequestFalseState(sourceSpecifier, new EventArgs(), comparer);
            }
        }

        public void SetFeedTransactionId(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            lock (this)
            {
                startStopEvaluator.SetTransactionId(sourceSpecifier, transactionId);
            }
        }

        public void RequestStartFeed(SourceSpecifier sourceSpecifier)
        {
            lock (this)
            {
                // Starts with an empty transaction id. SetFeedTransactionId must attach the real
                // id before RequestStopFeed can match and remove the entry.
                startStopEvaluator.ChangeStateRequest(sourceSpecifier, Guid.Empty, true, new EventArgs());
            }
        }

        public void RequestStopFeed(SourceSpecifier sourceSpecifier, Guid transactionId)
        {
            lock (this)
            {
                // Takes effect only if the id matches the one attached to the request. Otherwise
                // the feed stays requested.
                startStopEvaluator.ChangeStateRequest(sourceSpecifier, transactionId, false, new EventArgs());
            }
        }

        public void RequestStopFeedIgnoreSecondaryIdentifiers(SourceSpecifier sourceSpecifier)
        {
            lock (this)
            {
                // SecondarySourceIdentifiers is excluded since a RuleRemove can come after a RuleModify, where SecondarySourceIdentifiers is
                // changed compared to the Start command.
                IEqualityComparer<SourceSpecifier> comparer = new CancelStateSourceSpecifierComparer(false);

                startStopEvaluator.RequestFalseState(sourceSpecifier, new EventArgs(), comparer);
            }
        }

        /// <summary>
        /// Runs inside the evaluator's lock, so the command is queued asynchronously instead of
        /// being awaited here.
        /// </summary>
        private void OnStateChanged()
        {
            DeviceStateManager.LoggerFeedState.LogDebug("Device: {DeviceId}, Setting feed state for device. New state: {NewState}", deviceId, startStopEvaluator.CurrentState);

            // Sends the aggregate state, not the state of the request just made. This is true
            // while at least one source remains.
            CommandProcessor.ProcessAsync(new StartStopDeviceFeedCommand(deviceId, startStopEvaluator.CurrentState), Recorder.Instance.RecorderCallContextInfo, CommandProcessor.NullResponseSink);
        }

        #region Private Classes

        /// <summary>
        /// Start/Stop evaluator class.
        /// </summary>
        private class StartStopEvaluator : BooleanStateEvaluator
        {
            private DeviceFeedStateEvaluator parent;

            public StartStopEvaluator(DeviceFeedStateEvaluator parent)
            {
                this.parent = parent;
            }

            protected override void OnStateChanged(EventArgs e)
            {
                parent.OnStateChanged();
            }
        }

        #endregion
    }
}
