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
    /// A RuleAction that can turn on or off DeviceMetadataFeed devices/DeviceMetadataFeedGroups.
    /// </summary>
    internal sealed class DeviceStartStopFeedRuleAction : RecorderRuleActionBase
    {
        /// <summary>
        /// The manager used to set the feed state
        /// </summary>
        private DeviceStateManager deviceStateManager;

        /// <summary>
        /// The identifier of the rule that contains this rule action
        /// </summary>
        private Guid sourceRuleId;

        /// <summary>
        /// True to set DeviceMetadataFeed to On, false to set DeviceMetadataFeed to off; output value used by the action
        /// </summary>
        private bool feedState;

        /// <summary>
        /// Create an instance of the DeviceStartStopFeedRuleAction class.
        /// </summary>
        /// <param name="ruleEngine">The RuleEngine that hosts and runs this action</param>
        /// <param name="deviceStateManager"></param>
        /// <param name="sourceRuleId">rule ID of the source rule</param>
        /// <param name="feedState"></param>
        /// <param name="delay">Delay to compensate for slow action system reaction on event occurred</param>
        public DeviceStartStopFeedRuleAction(IRuleEngine ruleEngine, DeviceStateManager deviceStateManager, Guid sourceRuleId, bool feedState, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.deviceStateManager = deviceStateManager;
            this.sourceRuleId = sourceRuleId;
            this.feedState = feedState;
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
                "DeviceStartStopFeedRuleAction , HandleUnregisterEvent action. feedState={FeedState} sourceRuleId={SourceRuleId} sourceId={SourceId}",
                feedState, sourceRuleId, unregisterTriggerEvent.SourceId);
            // Only stop actions register transactions in Schedule, so only they have something to
            // reverse here.
            if (feedState == true)
                return;

            // The source carries only the rule ID and primary source ID, so the stop matches
            // entries regardless of secondary identifiers.
            SourceSpecifier source = new SourceSpecifier(sourceRuleId);
            source.PrimarySourceId = unregisterTriggerEvent.SourceId;

            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.Device)
                {
                    foreach (Guid target in actionTarget.TargetItems)
                    {
                        deviceStateManager.RequestStopDeviceFeedIgnoreSecondaryIdentifiers(source, target);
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
            // The transaction ID is stored on the trigger event under a key for this source, and
            // Execute reads it back under the same key.
            Guid transactionId = EnsureTransactionIdRegistered(triggerEvent, MetadataName.GetTransactionKey(source));

            RuleEngine.Logger.LogInformation(
                "DeviceStartStopFeedRuleAction trigged, Scheduling action. feedState={FeedState} sourceRuleId={SourceRuleId} sourceId={SourceId}",
                feedState, sourceRuleId, triggerEvent.SourceId);

            // Per-device transaction IDs are registered only for stop actions, before
            // base.Schedule can run Execute.
            if (feedState == false)
            {
                foreach (ActionTarget actionTarget in expandedActionTargets)
                {
                    if (actionTarget.TargetType == ActionTargetType.Device)
                    {
                        foreach (Guid target in actionTarget.TargetItems)
                        {
                            deviceStateManager.RegisterFeedTransactionId(source, target, transactionId);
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
                "DeviceStartStopFeedRuleAction trigged, Executing action. feedState={FeedState} sourceRuleId={SourceRuleId} sourceId={SourcerId}",
                feedState, sourceRuleId, triggerEvent.SourceId);

            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.Device)
                {
                    foreach (Guid target in actionTarget.TargetItems)
                    {
                        if (feedState == true)
                        {
                            // Feed starts and stops take no timestamp, so the configured delay
                            // does not shift them the way it shifts recording.
                            deviceStateManager.RequestStartDeviceFeed(source, target);
                        }
                        else
                        {
                            // This reserved target ID clears all feed requests from this rule and
                            // source in one call.
                            if (target == SpecialActionTargets.AllDevicesStartedByRule)
                            {
                                // Clear all devices started
                                ClearActionTargetState(triggerEvent);
                            }
                            else
                            {
                                // If the event carries no transaction entry for this source, the
                                // stop is sent with Guid.Empty.
                                Guid transactionId = Guid.Empty;
                                EventMetaData eventMetaData = null;
                                if (triggerEvent.MetaData.TryGetValue(MetadataName.GetTransactionKey(source), out eventMetaData))
                                {
                                    transactionId = eventMetaData.GetValueAsGuid();
                                }

                                deviceStateManager.RequestStopDeviceFeed(source, target, transactionId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears every feed request that carries this rule and event source, on all devices.
        /// </summary>
        public void ClearActionTargetState(TriggerEvent triggerEvent)
        {
            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            // clean for ALL request with this specific source&action combination
            deviceStateManager.ClearFeedBySource(source);
        }

        /// <summary>
        ///  Metadata to be stored on the trigger event for rule actions to use
        /// </summary>
        private static class MetadataName
        {
            public const string TransactionId = "DeviceStartStopFeedRuleAction:TransactionID";

            public static string GetTransactionKey(SourceSpecifier source)
            {
                // The key combines the source's string form with the action name, so keys stay
                // distinct across actions sharing one event.
                return String.Format(CultureInfo.InvariantCulture, "{0}{1}", source, TransactionId);
            }
        }
    }
}
