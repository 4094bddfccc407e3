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
    /// A RuleAction that can change the RecordAllFrames state of DeviceRecord devices/DeviceRecordGroups.
    /// </summary>
    internal class DeviceRecordAllFramesRuleAction : RecorderRuleActionBase
    {
        /// <summary>
        /// The manager used to set the record all frames state
        /// </summary>
        private DeviceStateManager deviceStateManager;

        /// <summary>
        /// The identifier of the rule that contains this rule action
        /// </summary>
        private Guid sourceRuleId;

        /// <summary>
        /// True to set Record All Frames to On; output value used by the action
        /// </summary>
        private bool recordAllFrames;
        /// <summary>
        /// Create an instance of the DeviceRecordAllFramesRuleAction class.
        /// </summary>
        /// <param name="ruleEngine">The RuleEngine that hosts and runs this action</param>
        /// <param name="deviceStateManager"></param>
        /// <param name="sourceRuleId">rule ID of the source rule</param>
        /// <param name="recordState"></param>
        /// <param name="delay">Delay to compensate for slow action system reaction on event occurred</param>
        public DeviceRecordAllFramesRuleAction(IRuleEngine ruleEngine, DeviceStateManager deviceStateManager, Guid sourceRuleId, bool recordState, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.deviceStateManager = deviceStateManager;
            this.sourceRuleId = sourceRuleId;
            recordAllFrames = recordState;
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
                "DeviceRecordAllFramesRuleAction , HandleUnregisterEvent action. recordAllFrames={RecordAllFrames} sourceRuleId={SourceRuleId} sourceId={SourceId}",
                recordAllFrames, sourceRuleId, unregisterTriggerEvent.SourceId);
            // Only an "off" action has anything to undo; an "on" action registers no transaction
            // in Schedule, so its unregister has nothing to reverse.
            if (recordAllFrames == true)
                return;

            // The source carries only the rule ID and the unregister event's primary source ID, so
            // the request below matches every entry for that rule and source whatever their
            // secondary identifiers.
            SourceSpecifier source = new SourceSpecifier(sourceRuleId);
            source.PrimarySourceId = unregisterTriggerEvent.SourceId;

            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.Device)
                {
                    foreach (Guid target in actionTarget.TargetItems)
                    {
                        // Each device in a Device target is returned to its earlier mode; targets
                        // of any other type are skipped.
                        deviceStateManager.RequestRecordKeyframesOnlyIgnoreSecondaryIdentifiers(source, target);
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
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            // The same rule and trigger event must produce the same source here and in Execute, or
            // the transaction key built from it will not match.
            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            // The transaction ID is stored on the trigger event under a key tied to this source,
            // so Execute can read the same ID back later.
            Guid transactionId = EnsureTransactionIdRegistered(triggerEvent, MetadataName.GetTransactionKey(source));

            RuleEngine.Logger.LogInformation(
                "DeviceRecordAllFramesRuleAction trigged, Scheduling action. recordAllFrames={RecordAllFrames} sourceRuleId={SourceRuleId} sourceId={SourceId}",
                recordAllFrames, sourceRuleId, triggerEvent.SourceId);

            // Only the keyframes-only direction is tracked per device, because that is the state
            // HandleUnregisterEvent later undoes.
            if (recordAllFrames == false)
            {
                foreach (ActionTarget actionTarget in expandedActionTargets)
                {
                    if (actionTarget.TargetType == ActionTargetType.Device)
                    {
                        foreach (Guid target in actionTarget.TargetItems)
                        {
                            // The ID is registered before base.Schedule runs, so it is already in
                            // place when the scheduled Execute sends its request.
                            deviceStateManager.RegisterRecordKeyframesOnlyTransactionId(source, target, transactionId);
                        }
                    }
                }
            }

            // The base class decides whether Execute runs at once or through the scheduler.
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
                "DeviceRecordAllFramesAction trigged, Executing action. recordAllFrames={RecordAllFrames} sourceRuleId={SourceRuleId} sourceId={SourceId}",
                recordAllFrames, sourceRuleId, triggerEvent.SourceId);

            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.Device)
                {
                    foreach (Guid target in actionTarget.TargetItems)
                    {
                        if (recordAllFrames == true)
                        {
                            deviceStateManager.RequestRecordAllFrames(source, target);
                        }
                        else
                        {
                            // This reserved target ID clears every keyframes-only request from
                            // this rule and source in a single call, rather than naming one
                            // device.
                            if (target == SpecialActionTargets.AllDevicesStartedByRule)
                            {
                                // Clear all devices started
                                ClearActionTargetState(triggerEvent);
                            }
                            else
                            {
                                // If the event has no transaction entry for this source,
                                // Guid.Empty is passed on to the manager.
                                Guid transactionId = Guid.Empty;
                                EventMetaData eventMetaData = null;
                                if (triggerEvent.MetaData.TryGetValue(MetadataName.GetTransactionKey(source), out eventMetaData))
                                {
                                    transactionId = eventMetaData.GetValueAsGuid();
                                }

                                deviceStateManager.RequestRecordKeyframesOnly(source, target, transactionId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears every keyframes-only request that carries this rule and event source, on all
        /// devices.
        /// </summary>
        public void ClearActionTargetState(TriggerEvent triggerEvent)
        {
            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            // clean for ALL request with this specific source&action combination
            deviceStateManager.ClearRecordKeyframesOnlyBySource(source);
        }

        /// <summary>
        ///  Metadata to be stored on the trigger event for rule actions to use
        /// </summary>
        private static class MetadataName
        {
            public const string TransactionId = "DeviceRecordAllFramesRuleAction:TransactionID";

            public static string GetTransactionKey(SourceSpecifier source)
            {
                // The key is the source's string form followed by the action name. This keeps keys
                // apart across actions and sources that share one event's metadata.
                return String.Format(CultureInfo.InvariantCulture, "{0}{1}", source, TransactionId);
            }
        }
    }
}
