/*
 * Turns patrolling on or off for the device that owns a patrolling schema, working through the
 * recorder's DeviceStateManager. Schedule runs first, at trigger time. It obtains a transaction id
 * for the trigger event under a key built from the source specifier, records that id with the
 * state manager for stop actions, and then lets the base class schedule Execute. Execute later
 * requests a start with the schema and priority, or a stop with the transaction id read back from
 * the event metadata. HandleUnregisterEvent issues a stop when the triggering source is
 * unregistered, but only for stop actions.
 */
using System;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Start or stop device patrolling rule action.
    /// </summary>
    internal sealed class DeviceStartStopPatrollingRuleAction : RecorderRuleActionBase
    {
        private static class MetadataName
        {
            public const string TransactionId = "DeviceStartStopPatrollingRuleAction:TransactionID";

            /// <summary>
            /// Appends the constant to the specifier's string form using invariant culture; for
            /// example, a specifier printing as S gives
            /// SDeviceStartStopPatrollingRuleAction:TransactionID. Schedule and Execute both derive
            /// the specifier from sourceRuleId and the trigger event, so both address the same
            /// metadata key.
            /// </summary>
            public static string GetTransactionKey(SourceSpecifier source)
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}{1}",
                    source,
                    TransactionId);
            }
        }

        /// <summary>
        /// Guid.Empty here means not yet resolved; the DeviceId property fills it in.
        /// </summary>
        private Guid deviceId = Guid.Empty;
        /// <summary>
        /// True starts patrolling and false stops it; it also selects which branch runs in
        /// Schedule, Execute and HandleUnregisterEvent.
        /// </summary>
        private bool patrollingState;
        private Recorder recorder;
        private Guid sourceRuleId;
        private Guid patrollingSchemaId;
        /// <summary>
        /// Passed unchanged to RequestStartDevicePatrolling; stop requests do not use it.
        /// </summary>
        private int priority;

        public DeviceStartStopPatrollingRuleAction(IRuleEngine ruleEngine, bool patrollingState, Recorder recorder, Guid sourceRuleId, Guid patrollingSchemaId, int priority, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            this.patrollingState = patrollingState;
            this.recorder = recorder;
            this.sourceRuleId = sourceRuleId;
            this.patrollingSchemaId = patrollingSchemaId;
            this.priority = priority;
        }

        private Guid DeviceId
        {
            get
            {
                // The device id is resolved from the schema on first use and cached. If the lookup
                // itself returns Guid.Empty, it is repeated on every access.
                if (deviceId == Guid.Empty)
                    deviceId = recorder.ConfigurationDatasetHolder.GetDeviceIDFromPatrollingSchemaID(patrollingSchemaId);
                return deviceId;
            }
        }

        public override void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent)
        {
            if (unregisterTriggerEvent == null)
                throw new ArgumentNullException("unregisterTriggerEvent");

            RuleEngine.Logger.LogInformation("DeviceStartStopPatrollingRuleAction, HandleUnregisterEvent: DeviceId={DeviceId}, State={State}, PatrollingSchemaId={PatrollingSchemaId}", DeviceId, patrollingState, patrollingSchemaId);

            //Only activate the stop when rule execution stopped.
            if (patrollingState)
                return;

            // No transaction id is passed here: the specifier carries only the rule id and the
            // unregistering source, and the state manager is told to ignore secondary identifiers.
            var specifier = new SourceSpecifier(sourceRuleId) { PrimarySourceId = unregisterTriggerEvent.SourceId };
            recorder.DeviceStateManager.RequestStopDevicePatrollingIgnoreSecondaryIdentifiers(specifier, DeviceId);
        }
        public override void Schedule(VideoOS.Common.Interfaces.Scheduler.IScheduler scheduler, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (scheduler == null)
                throw new ArgumentNullException("scheduler");
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);

            // Execute later looks up this same key in triggerEvent.MetaData to find the id for a
            // stop request.
            var transactionId = EnsureTransactionIdRegistered(triggerEvent, MetadataName.GetTransactionKey(source));

            RuleEngine.Logger.LogInformation("DeviceStartStopPatrollingRuleAction trigged, Scheduling action. DeviceId={DeviceId}, State={State}, SourceRuleId={SourceRuleId}, SourceId={SourceId}", DeviceId, patrollingState, sourceRuleId, triggerEvent.SourceId);

            if (!patrollingState)
            {
                // Remember transaction id for stop patrolling
                recorder.DeviceStateManager.RegisterPatrollingTransactionId(source, DeviceId, transactionId);
            }

            //ask the rule engine to schedule execution of our Execute method
            base.Schedule(scheduler, expandedActionTargets, triggerEvent);
        }
        /// <summary>
        /// Rule action execution.
        /// </summary>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            RuleEngine.Logger.LogInformation("DeviceStartStopPatrollingRuleAction, Executing action. DeviceId={DeviceId}, State={State}, PatrollingSchemaId={PatrollingSchemaId}", DeviceId, patrollingState, patrollingSchemaId);
            var source = CreateSourceSpecifier(sourceRuleId, triggerEvent);

            if (patrollingState)
            {
                // must react on execution, not in trigger. At trigger no events may come (e.g. day/night)
                recorder.DeviceStateManager.RequestStartDevicePatrolling(source, DeviceId, patrollingSchemaId, priority);
            }
            else
            {
                // must react on execution, not in trigger. At trigger no events may come (e.g. day/night)
                var transactionId = Guid.Empty;
                // If the key is absent, the stop request goes out with Guid.Empty as its
                // transaction id.
                if (triggerEvent.MetaData.TryGetValue(MetadataName.GetTransactionKey(source), out EventMetaData metaData))
                    transactionId = metaData.GetValueAsGuid();
                recorder.DeviceStateManager.RequestStopDevicePatrolling(source, DeviceId, transactionId);
            }
        }
    }
}
