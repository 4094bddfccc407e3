/*
 * Rule action that pauses or resumes PTZ patrolling on devices through the recorder's
 * DeviceStateManager. The factory maps the State parameter to pause ("On") or resume (anything
 * else) and takes the Recorder from the data provider. Resume actions follow a transaction
 * pattern: Schedule registers a transaction ID for each target device, and Execute reads it back
 * from the trigger metadata when resuming. Unregister events resume patrolling on PTZ devices for
 * the source. Devices that are missing or not PTZ are skipped, and the AllDevicesStartedByRule
 * target clears all patrolling state of the source.
 */
using System;
using System.Globalization;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Defines a factory that creates DevicePauseResumePatrollingRuleAction actions for rules.
    /// </summary>
    [RuleActionFactory("VideoOS.DevicePauseResumePatrolling", "DDA4E41F-1CBC-4C55-AE44-1A8A73E40CAC", ActionTargetType.DeviceIds, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DevicePauseResumePatrollingRuleActionFactory : RuleActionFactoryBase
    {
        public DevicePauseResumePatrollingRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // A missing State throws RuleConfigurationException, so the rule fails while it is
            // loading.
            if (subRule == null)
                throw new ArgumentNullException(nameof(subRule));

            XmlNode state = GetActionParameterByName(actionNode, "State");
            if (state == null)
                throw new RuleConfigurationException("State parameter for DevicePauseResumePatrollingRuleAction action was not found");

            // Only the trimmed text exactly "On" means pause; any other value, including "on",
            // produces a resume action.
            var patrollingState = (state.InnerText.Trim() == "On") ? true : false;

            // Read the delay interval
            TimeSpan delay = ParseDelay(actionNode);

            // The cast requires ISecretRecorderRuleActionDataProvider. The Recorder supplies both
            // the driver manager used for device lookups and the DeviceStateManager used for
            // requests.
            Recorder recorder = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).Recorder;
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new DevicePauseResumePatrollingRuleAction(ruleEngine, patrollingState, recorder, subRule.ParentRule.ID, delay);
        }
    }

    /// <summary>
    /// This action will schedule a pause_resume Patrolling
    /// </summary>
    internal sealed class DevicePauseResumePatrollingRuleAction : RecorderRuleActionBase
    {
        /// <summary>
        /// True pauses patrolling, false resumes it.
        /// </summary>
        private bool patrollingState;
        /// <summary>
        /// Source of device instances and of the DeviceStateManager for all three entry points.
        /// </summary>
        private Recorder recorder;
        private Guid sourceRuleId;

        public DevicePauseResumePatrollingRuleAction(IRuleEngine ruleEngine, bool patrollingState, Recorder recorder, Guid sourceRuleId, TimeSpan delay) : base(ruleEngine, delay)
        {
            this.patrollingState = patrollingState;
            this.recorder = recorder;
            this.sourceRuleId = sourceRuleId;
        }

        /// <summary>
        /// Only resume actions react to an unregister event. They resume patrolling on each PTZ
        /// device among the DeviceIds targets for the unregistered source, without a transaction
        /// ID.
        /// </summary>
        public override void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException(nameof(expandedActionTargets));

            if (unregisterTriggerEvent == null)
                throw new ArgumentNullException(nameof(unregisterTriggerEvent));

            RuleEngine.Logger.LogInformation("DevicePauseResumePatrollingRuleAction, HandleUnregisterEvent: State={State}", patrollingState);

            if (patrollingState == true)
                return;

            // Built from the rule ID and the unregistered source only, because the event carries
            // no trigger metadata to add to it.
            SourceSpecifier sourceSpecifier = new SourceSpecifier(sourceRuleId);
            sourceSpecifier.PrimarySourceId = unregisterTriggerEvent.SourceId;

            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.DeviceIds)
                {
                    foreach (Guid deviceId in actionTarget.TargetItems)
                    {
                        Device device = recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
                        // Devices that are not found or are not PTZ are skipped without logging.
                        if (device == null || device.IsPtzDevice == false)
                            continue;
                       
                        RuleEngine.Logger.LogInformation("DevicePauseResumePatrollingRuleAction, DeviceId={DeviceId}, State={State}", deviceId, patrollingState);
                        // resume without secondary source specified.
                        recorder.DeviceStateManager.RequestResumeDevicePatrollingIgnoreSecondaryIdentifiers(sourceSpecifier, deviceId);
                    }
                }
            }
        }

        /// <summary>
        /// A transaction ID is obtained for every trigger, but it is registered per device only for
        /// resume actions. Unlike Execute, registration does not check whether a device exists or
        /// supports PTZ.
        /// </summary>
        public override void Schedule(IScheduler scheduler, ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (scheduler == null)
                throw new ArgumentNullException(nameof(scheduler));

            if (expandedActionTargets == null)
                throw new ArgumentNullException(nameof(expandedActionTargets));

            if (triggerEvent == null)
                throw new ArgumentNullException(nameof(triggerEvent));

            SourceSpecifier sourceSpecifier = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            Guid transactionId = EnsureTransactionIdRegistered(triggerEvent, MetadataName.GetTransactionKey(sourceSpecifier));

            RuleEngine.Logger.LogInformation("DevicePauseResumePatrollingRuleAction trigged, Scheduling action. sourceRuleId={SourceRuleId} sourceId={SourceId}", sourceRuleId, triggerEvent.SourceId);

            if (patrollingState == false)
            {
                foreach (ActionTarget actionTarget in expandedActionTargets)
                {
                    if (actionTarget.TargetType == ActionTargetType.DeviceIds)
                    {
                        foreach (Guid deviceId in actionTarget.TargetItems)
                        {
                            recorder.DeviceStateManager.RegisterPatrollingPauseResumeTransactionId(sourceSpecifier, deviceId, transactionId);
                        }
                    }
                }
            }
            // The per-device registration above runs before base.Schedule, so Execute can later
            // find the ID under the same key.
            base.Schedule(scheduler, expandedActionTargets, triggerEvent);
        }

        /// <summary>
        /// Pause requests take no transaction ID. Resume requests use the ID stored under this
        /// source's key, or Guid.Empty when the trigger has none.
        /// </summary>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException(nameof(expandedActionTargets));

            if (triggerEvent == null)
                throw new ArgumentNullException(nameof(triggerEvent));

            SourceSpecifier sourceSpecifier = CreateSourceSpecifier(sourceRuleId, triggerEvent);

            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.DeviceIds)
                {
                    foreach (Guid deviceId in actionTarget.TargetItems)
                    {
                        // For resume actions the marker clears all patrolling state of the source
                        // and then moves on to the next target. For pause actions it goes on to
                        // the device lookup.
                        if (patrollingState == false && deviceId == SpecialActionTargets.AllDevicesStartedByRule)
                        {
                            ClearActionTargetState(triggerEvent);
                            continue;
                        }
                        Device device = recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
                        // The AllDevicesStartedByRule target is handled before the device lookup,
                        // since it resolves to no device instance.
                        if (device != null && device.IsPtzDevice)
                        {
                            RuleEngine.Logger.LogInformation("DevicePauseResumePatrollingRuleAction, DeviceId={DeviceId}, State={State}", deviceId, patrollingState);
                            if (patrollingState)
                            {
                                recorder.DeviceStateManager.RequestPauseDevicePatrolling(sourceSpecifier, deviceId);
                            }
                            else
                            {
                                if (deviceId == SpecialActionTargets.AllDevicesStartedByRule)
                                {
                                    ClearActionTargetState(triggerEvent);
                                }
                                else
                                {
                                    Guid transactionId = Guid.Empty;
                                    EventMetaData value = null;
                                    // Uses the same key that Schedule obtained, so a resume is
                                    // matched to the transaction registered for this rule and
                                    // source.
                                    if (triggerEvent.MetaData.TryGetValue(MetadataName.GetTransactionKey(sourceSpecifier), out value))
                                    {
                                        transactionId = value.GetValueAsGuid();
                                    }
                                    recorder.DeviceStateManager.RequestResumeDevicePatrolling(sourceSpecifier, deviceId, transactionId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears patrolling state for the specifier built from this rule's ID and the trigger's
        /// source.
        /// </summary>
        public void ClearActionTargetState(TriggerEvent triggerEvent)
        {
            SourceSpecifier sourceSpecifier = CreateSourceSpecifier(sourceRuleId, triggerEvent);
            recorder.DeviceStateManager.ClearPatrollingBySource(sourceSpecifier);
        }

        private static class MetadataName
        {
            public const string TransactionId = "DevicePauseResumePatrollingRuleAction:TransactionID";

            /// <summary>
            /// Appends the fixed name to the source specifier's string form, so Schedule and
            /// Execute for the same rule and source share one key.
            /// </summary>
            public static string GetTransactionKey(SourceSpecifier source)
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}{1}", source, TransactionId);
            }
        }
    }
}
