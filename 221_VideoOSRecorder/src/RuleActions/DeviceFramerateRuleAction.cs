/*
 * Rule actions that start or stop a live or recording framerate on devices through the shared
 * DeviceStateManager. Two sealed factories differ only in the FramerateType they pass to a common
 * base factory. That factory parses State and, when it is "On", the Framerate parameter. The
 * resulting action starts the framerate in Execute when State is On. When it is Off, Schedule
 * registers a transaction ID per target device, and Execute later stops the framerate with the
 * same ID read from the trigger metadata. Off actions also stop devices on unregister events, and
 * the AllDevicesStartedByRule target clears all state started by the trigger source.
 */
using System;
using System.Globalization;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Defines a factory that creates DeviceRecordingFramerate actions for rules.
    /// </summary>
    [RuleActionFactory("VideoOS.DeviceRecordingFramerate", "6F3434A7-5C76-477e-8C16-B519417D17A4", ActionTargetType.DeviceIds, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceRecordingFramerateRuleActionFactory : FramerateRuleActionFactoryBase
    {
        public DeviceRecordingFramerateRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider, DeviceStateManager.FramerateType.Recording)
        {
        }
    }

    /// <summary>
    /// Defines a factory that creates DeviceLiveFramerate actions for rules.
    /// </summary>
    [RuleActionFactory("VideoOS.DeviceFramerate", "9B37CEB2-58FC-4960-A716-B2F1527C7E38", ActionTargetType.DeviceIds, "DeviceIds", "DeviceGroupIds")]
    internal sealed class DeviceFramerateRuleActionFactory : FramerateRuleActionFactoryBase
    {
        public DeviceFramerateRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider): base(ruleActionDataProvider, DeviceStateManager.FramerateType.Live)
        {
        }
    }

    /// <summary>
    /// Base factory that creates DeviceFramerate based rule actions
    /// </summary>
	internal class FramerateRuleActionFactoryBase : RuleActionFactoryBase
    {
        /// <summary>
        /// Decides whether created actions affect the live or the recording framerate, and
        /// therefore which metadata key holds their transaction ID.
        /// </summary>
        DeviceStateManager.FramerateType framerateType;
        public FramerateRuleActionFactoryBase(IRuleActionDataProvider ruleActionDataProvider, DeviceStateManager.FramerateType framerateType) : base(ruleActionDataProvider)
        {
            this.framerateType = framerateType;
        }


        /// <summary>
        /// Creates a new framerate rule action based on the XML configuration.
        /// </summary>
        /// <param name="subRule">Subrule that holds the configuration.</param>
        /// <param name="actionNode">The 'Action' XML node that holds the action configuration.</param>
        /// <returns>
        /// An <see cref="IRuleAction" /> instance.
        /// </returns>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // Beyond the documented contract: State counts as on only when its trimmed text is
            // exactly "On", so "on" or any other value produces a stop action.
            if (subRule == null)
                throw new ArgumentNullException(nameof(subRule));

            XmlNode state = GetActionParameterByName(actionNode, "State");
            if (state == null)
                throw new RuleConfigurationException("State parameter for DeviceFramerate action was not found");

            var framerateState = state.InnerText.Trim() == "On";

            // Read the delay interval
            TimeSpan delay = ParseDelay(actionNode);

            double framerate = 0;
            // Framerate is required and parsed only for start actions; a stop action keeps 0 and
            // never reads the parameter.
            if (framerateState)
            {
                XmlNode framerateNode = GetActionParameterByName(actionNode, "Framerate");
                if (framerateNode == null)
                    throw new RuleConfigurationException("Framerate parameter for DeviceFramerate action was not found");
                framerate = Convert.ToDouble(framerateNode.InnerText.Trim(), CultureInfo.InvariantCulture);
            }

            // The cast requires the data provider to implement
            // ISecretRecorderRuleActionDataProvider; any other provider raises
            // InvalidCastException here.
            DeviceStateManager deviceStateManager = ((ISecretRecorderRuleActionDataProvider)ruleActionDataProvider).DeviceStateManager;
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new FramerateRuleActionBase(ruleEngine, deviceStateManager, subRule.ParentRule.ID, framerateState, framerate, delay, framerateType);
        }
    }

    /// <summary>
    /// Implements rule action Start framerate and Stop framerate
    /// </summary>
	internal sealed class FramerateRuleActionBase : RecorderRuleActionBase
    {
        private DeviceStateManager deviceStateManager;
        private Guid sourceRuleId;
        /// <summary>
        /// Suffix of the transaction metadata key. It is chosen by framerate type so that live and
        /// recording actions for the same source keep separate IDs, and it stays empty for any
        /// other type.
        /// </summary>
        private String transactionIdKeyName = "";
        /// <summary>
        /// True for a start action, false for a stop action; this choice drives every branch in
        /// Schedule, Execute and HandleUnregisterEvent.
        /// </summary>
        private bool framerateState;
        /// <summary>
        /// Value passed to RequestStartFramerate; it is 0 for stop actions.
        /// </summary>
        private double framerate;
        private DeviceStateManager.FramerateType framerateType;

        public FramerateRuleActionBase(IRuleEngine ruleEngine, DeviceStateManager deviceStateManager, Guid sourceRuleId, bool framerateState, double framerate, TimeSpan delay, DeviceStateManager.FramerateType framerateType) : base(ruleEngine, delay)
        {
            this.deviceStateManager = deviceStateManager;
            this.sourceRuleId = sourceRuleId;
            this.framerateState = framerateState;
            this.framerate = framerate;
            this.framerateType = framerateType;
            if (this.framerateType == DeviceStateManager.FramerateType.Live)
            {
                transactionIdKeyName = MetadataName.LiveTransactionId;
            }
            else if (framerateType == DeviceStateManager.FramerateType.Recording)
            {
                transactionIdKeyName = MetadataName.RecordingTransactionId;
            }
        }

        /// <summary>
        /// When a trigger source unregisters, stop actions release the framerate on every DeviceIds
        /// target for this rule and source, while start actions ignore the event.
        /// </summary>
        public override void HandleUnregisterEvent(ActionTargetCollection expandedActionTargets, UnregisterTriggerEvent unregisterTriggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException(nameof(expandedActionTargets));

            if (unregisterTriggerEvent == null)
                throw new ArgumentNullException(nameof(unregisterTriggerEvent));


            RuleEngine.Logger.LogInformation("DeviceRecordingFramerateRuleAction, HandleUnregisterEvent action.framerateState={FrameRateState} sourceRuleId={SourceRuleId} sourceId={SourceId}", framerateState, sourceRuleId, unregisterTriggerEvent.SourceId);

            if (framerateState == true)
                return;

            // The specifier is built from the rule ID and the unregistered source alone, with no
            // trigger metadata. No transaction ID is therefore available, and Guid.Empty is passed
            // to the variant that ignores secondary identifiers.
            SourceSpecifier sourceSpecifier = new SourceSpecifier(sourceRuleId);
            sourceSpecifier.PrimarySourceId = unregisterTriggerEvent.SourceId;

            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.DeviceIds)
                {
                    foreach (Guid deviceId in actionTarget.TargetItems)
                    {
                        Guid transactionId = Guid.Empty;
                        // stop without secondary source specified.
                        deviceStateManager.RequestStopFramerateIgnoreSecondaryIdentifiers(sourceSpecifier, deviceId, transactionId, framerateType);
                    }
                }
            }
        }
        /// <summary>
        /// Called when a trigger fires, before control passes to base.Schedule. A transaction ID is
        /// obtained under the source's key for every action, but it is registered with the
        /// DeviceStateManager only for stop actions, once per target device.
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
            Guid transactionId = EnsureTransactionIdRegistered(triggerEvent, MetadataName.GetTransactionKey(sourceSpecifier, transactionIdKeyName));

            RuleEngine.Logger.LogInformation("DeviceFramerateRuleAction trigged, Scheduling action. framerateState={FrameRateState} sourceRuleId={SourceRuleId} sourceId={SourceId}", framerateState, sourceRuleId, triggerEvent.SourceId);

            // Registration happens before base.Schedule, so the device state manager already holds
            // the transaction ID that Execute will later read back under the same key.
            if (framerateState == false)
            {
                foreach (ActionTarget actionTarget in expandedActionTargets)
                {
                    if (actionTarget.TargetType == ActionTargetType.DeviceIds)
                    {
                        foreach (Guid deviceId in actionTarget.TargetItems)
                        {
                            deviceStateManager.RegisterFramerateTransactionId(sourceSpecifier, deviceId, transactionId, framerateType);
                        }
                    }
                }
            }
            base.Schedule(scheduler, expandedActionTargets, triggerEvent);
        }

        /// <summary>
        /// Each device in a DeviceIds target gets a start or stop request according to
        /// framerateState; other target types are ignored.
        /// </summary>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (expandedActionTargets == null)
                throw new ArgumentNullException(nameof(expandedActionTargets));

            if (triggerEvent == null)
                throw new ArgumentNullException(nameof(triggerEvent));

            RuleEngine.Logger.LogInformation("DeviceFramerateRuleAction trigged, Executing action. framerateState={FrameRateState} sourceRuleId={SourceRuleId} sourceId={SourceId}", framerateState, sourceRuleId, triggerEvent.SourceId);

            SourceSpecifier sourceSpecifier = CreateSourceSpecifier(sourceRuleId, triggerEvent);

            foreach (ActionTarget actionTarget in expandedActionTargets)
            {
                if (actionTarget.TargetType == ActionTargetType.DeviceIds)
                {
                    foreach (Guid deviceId in actionTarget.TargetItems)
                    {
                        if (framerateState == true)
                        {
                            deviceStateManager.RequestStartFramerate(sourceSpecifier, deviceId, framerate, framerateType);
                        }
                        else
                        {
                            // AllDevicesStartedByRule is a marker, not a device. For a stop action
                            // it clears all framerate state of this source for the action's type
                            // instead of stopping a single device.
                            if (deviceId == SpecialActionTargets.AllDevicesStartedByRule)
                            {
                                ClearActionTargetState(triggerEvent, framerateType);
                            }
                            else
                            {
                                Guid transactionId = Guid.Empty;
                                EventMetaData value = null;
                                // If the trigger carries no entry under this source's key, the
                                // stop is requested with Guid.Empty.
                                if (triggerEvent.MetaData.TryGetValue(MetadataName.GetTransactionKey(sourceSpecifier, transactionIdKeyName), out value))
                                {
                                    transactionId = value.GetValueAsGuid();
                                }
                                deviceStateManager.RequestStopFramerate(sourceSpecifier, deviceId, transactionId, framerateType);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the live or the recording clear call from the type passed in; any other type
        /// clears nothing.
        /// </summary>
        public void ClearActionTargetState(TriggerEvent triggerEvent, DeviceStateManager.FramerateType frameRateType)
        {
            SourceSpecifier sourceSpecifier = CreateSourceSpecifier(sourceRuleId, triggerEvent);

            if (frameRateType == DeviceStateManager.FramerateType.Live)
            {
                deviceStateManager.ClearFramerateBySource(sourceSpecifier);
            }
            else if (frameRateType == DeviceStateManager.FramerateType.Recording)
            {
                deviceStateManager.ClearRecordingFramerateBySource(sourceSpecifier);
            }
        }

        /// <summary>
        /// Builds keys by appending the type-specific name to the source specifier's string form,
        /// for example "&lt;source&gt;DeviceLiveFramerateRuleAction:TransactionID". Schedule and
        /// Execute for the same rule and source therefore resolve to the same key.
        /// </summary>
        private static class MetadataName
        {
            public const string RecordingTransactionId = "DeviceRecordingFramerateRuleAction:TransactionID";
            public const string LiveTransactionId = "DeviceLiveFramerateRuleAction:TransactionID";
            public static string GetTransactionKey(SourceSpecifier source, string keyName)
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}{1}", source, keyName);
            }
        }
    }
}
