using System;
using System.Collections.Generic;
using System.Globalization;

using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Media;
using VideoOS.Common.Interfaces.Recorder;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Rules.Interfaces;
using VideoOS.Utilities;

using VideoOS.IO.Drivers.DRARIVEL;

using VideoOS.Common.Interfaces.ANPR;
using VideoOS.Common.Interfaces.Video;
using VideoOS.Common.Interfaces.Video.Interfaces;

using Microsoft.Extensions.Logging;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// A RuleAction that can turn on or off DeviceRecord devices/DeviceRecordGroups.
    /// </summary>
    internal sealed class DeviceRecordingRuleAction : RecorderRuleActionBase
    {
        /// <summary>
        /// The manager used to set the recording state
        /// </summary>
        private DeviceStateManager deviceStateManager;

        /// <summary>
        /// The identifier of the rule that contains this rule action
        /// </summary>
        private Guid sourceRuleId;

        /// <summary>
        /// True to start recording, false to stop recording; output value used by the action
        /// </summary>
        private bool recordingState;

        /// <summary>
        /// Create an instance of the DeviceRecordingRuleAction class.
        /// </summary>
        /// <param name="ruleEngine">The RuleEngine that hosts and runs this action</param>
        /// <param name="deviceStateManager"></param>
        /// <param name="sourceRuleId">rule ID of the source rule</param>
        /// <param name="recordingState"></param>
        /// <param name="delay">Delay to compensate for slow action system reaction on event occurred</param>
        public DeviceRecordingRuleAction(IRuleEngine ruleEngine, DeviceStateManager deviceStateManager, Guid sourceRuleId, bool recordingState, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.deviceStateManager = deviceStateManager;
            this.sourceRuleId = sourceRuleId;
            this.recordingState = recordingState;
        }

        /// <summary>
        /// Method callback for recorder rule action to let implementing plugin handle an unregister event; in other words
        /// return the devices to the state and mode they were in before triggering the matching trigger event (that
        /// changed devices).
        /// </summary>
        /// <param name="expandedActionTargets">List of expanded action targets (devices etc.) - the targete expanded based on the
        /// TimeProfileTransaction enabled metadata property, which is only true for source targets; only compatible targets included)</param>
        /// <param name="unregisterTriggerEvent">The UnregisterTriggerEvent that contains data, metadata and starting time</param>
        public override void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (unregisterTriggerEvent == null)
                throw new ArgumentNullException("unregisterTriggerEvent");

            RuleEngine.Logger.LogInformation(
                "DeviceRecordingRuleAction , HandleUnregisterEvent action. recordingState={RecordingState} sourceRuleId={SourceRuleId} sourceId={SourceId}",
                recordingState, sourceRuleId, unregisterTriggerEvent.SourceId);
            // Only a stop action has anything to undo; a start action registers no transaction in
            // Schedule, so its unregister returns here.
            if (recordingState == true)
                return;

            SourceSpecifier source = new SourceSpecifier(sourceRuleId);
            // The source carries only the rule ID and the primary source ID, so the stop matches
            // entries regardless of secondary identifiers.
            source.PrimarySourceId = unregisterTriggerEvent.SourceId;

            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.Device)
                {
                    foreach (Guid target in actionTarget.TargetItems)
                    {
                        // The stop uses the unregister event's own time, with no Delay added,
                        // unlike the stop in Execute.
                        DateTime stopTime = unregisterTriggerEvent.Time;
                        deviceStateManager.RequestStopDeviceRecordingIgnoreSecondaryIdentifiers(source, target, stopTime);
                    }
                }
            }
        }

        /// <summary>
        /// Schedule method callback - action should choose between running method callback Execute code
        /// directly or let the implementing plugin handle scheduling of execution.
        /// </summary>
        /// <param name="scheduler">The scheduler the action should use to register its actions</param>
        /// <param name="expandedActionTargets">List of expanded action targets (devices etc.)</param>
        /// <param name="triggerEvent">The TriggerEvent descriptor that contains data, metadata and starting time</param>
        public override void Schedule(IScheduler scheduler,
            ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (scheduler == null)
                throw new ArgumentNullException("scheduler");
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            // The transaction ID is stored on the trigger event under a key tied to this source,
            // and Execute reads it back under the same key.
            Guid transactionId = EnsureTransactionIdRegistered(triggerEvent, MetadataName.GetTransactionIdKey(source));

            RuleEngine.Logger.LogInformation(
                "DeviceRecordingRuleAction trigged, Scheduling action. recordingState={RecordingState} sourceRuleId={SourceRuleId} sourceId={SourceId}",
                recordingState, sourceRuleId, triggerEvent.SourceId);

            // Transactions are registered only for stop actions, one per device, before
            // base.Schedule can run Execute.
            if (!recordingState)
            {
                foreach (ActionTarget actionTarget in expandedActionTargets)
                {
                    if (actionTarget.TargetType == ActionTargetType.Device)
                    {
                        foreach (Guid target in actionTarget.TargetItems)
                        {
                            deviceStateManager.RegisterRecordingTransactionId(source, target, transactionId);
                        }
                    }
                }
            }

            base.Schedule(scheduler, expandedActionTargets, triggerEvent);
        }

        /// <summary>
        /// Execute - takes care of doing the actual action against the expanded action targets (devices etc.)
        /// </summary>
        /// <param name="expandedActionTargets">List of expanded action targets (devices etc.) - the targete expanded based on the
        /// TimeProfileTransaction enabled metadata property, which is only true for source targets; only compatible targets included)</param>
        /// <param name="triggerEvent">The TriggerEvent that contains data, metadata and starting time - for startevents the TransactionId metadata
        /// will be set by the RuleEngine. Action can access by using this code:
        /// Guid transactionId = triggerEvent.MetaData[ScheduledRuleAction.MetadataName.TransactionId].GetValueAsGuid();</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            RuleEngine.Logger.LogInformation(
                "DeviceRecordingRuleAction trigged, Executing action. recordingState={RecordingState} sourceRuleId={SourceRuleId} sourceId={SourceId}",
                recordingState, sourceRuleId, triggerEvent.SourceId);

            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.Device)
                {
                    foreach (Guid target in actionTarget.TargetItems)
                    {
                        if (recordingState==true)
                        {
                            // Only a negative delay moves the start earlier. For example, an event
                            // at 12:00:10 with a delay of -5 s starts at 12:00:05, while a zero or
                            // positive delay starts at 12:00:10.
                            DateTime startTime = HasNegativeDelay ? triggerEvent.Time.Add(Delay) : triggerEvent.Time;
                            deviceStateManager.RequestStartDeviceRecording(source, target, startTime);
                        }
                        else
                        {
                            // This reserved target ID clears all recording requests from this rule
                            // and source, rather than stopping one device.
                            if (target == SpecialActionTargets.AllDevicesStartedByRule)
                            {
                                // Clear all devices started
                                ClearActionTargetState(triggerEvent);
                            }
                            else
                            {
                                // Any delay, positive or negative, is added to the stop time. For
                                // example, an event at 12:00:10 with a delay of +5 s stops at
                                // 12:00:15.
                                DateTime stopTime = triggerEvent.Time.Add(Delay);

                                // If the event carries no transaction entry for this source, the
                                // stop is sent with Guid.Empty.
                                Guid transactionId = Guid.Empty;
                                EventMetaData eventMetaData = null;
                                if (triggerEvent.MetaData.TryGetValue(MetadataName.GetTransactionIdKey(source), out eventMetaData))
                                {
                                    transactionId = eventMetaData.GetValueAsGuid();
                                }

                                deviceStateManager.RequestStopDeviceRecording(source, target, transactionId,
                                    stopTime);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears every recording request that carries this rule and event source, on all devices.
        /// </summary>
        public void ClearActionTargetState(TriggerEvent triggerEvent)
        {
            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            // clean for ALL request with this specific source&action combination
            deviceStateManager.ClearRecordingBySource(source);
        }

        /// <summary>
        ///  Metadata to be stored on the trigger event for rule actions to use
        /// </summary>
        private static class MetadataName
        {
            public const string TransactionId = "DeviceRecordingRuleAction:TransactionID";

            public static string GetTransactionIdKey(SourceSpecifier source)
            {
                // The key combines the source's string form with the action name, so keys stay
                // distinct from other actions on the same event.
                return String.Format(CultureInfo.InvariantCulture, "{0}{1}", source, TransactionId);
            }
        }
    }
}
