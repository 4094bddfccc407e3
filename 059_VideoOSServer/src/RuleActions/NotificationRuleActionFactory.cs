/*
 * Sends the notification profile named by the ProfileId parameter when a rule fires. The factory
 * parses the profile id and the configured device and device-group lists. An empty configuration
 * is stored as a single empty Guid, which Execute reads as "use the event's source device".
 * Execute settles the device list: the configured devices, the event source, or the device targets
 * expanded from metadata. It then sends one SendMultiNotificationCommand asynchronously with the
 * rule, event and group ids; the callback only logs.
 */
using System;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// Implementation of the rule action that will send a notification.
    /// </summary>
    [RuleActionFactory("VideoOS.CreateNotification", "58E350F3-4827-4255-9348-A8C5C0F0F6D5", ActionTargetType.DeviceItem, "DeviceIds", "DeviceGroupIds")]
    internal sealed class NotificationRuleActionFactory : RuleActionFactoryBase
    {
        public NotificationRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            if (subRule == null)
            {
                throw new ArgumentNullException(nameof(subRule));
            }

            XmlNode param1 = GetActionParameterByName(actionNode, @"ProfileId");
            if (param1 == null)
            {
                throw new RuleConfigurationException(@"ProfileId parameter for CreateNotification action was not found");
            }

            // Devices and groups both go into the command; group ids are passed on as they are,
            // without being expanded here.
            Guid[] list1 = BuildGuidArray(GetActionParameterByName(actionNode, @"DeviceIds"));
            Guid[] list2 = BuildGuidArray(GetActionParameterByName(actionNode, @"DeviceGroupIds"));
            // Example: no devices and no groups gives list1 = [Guid.Empty], which Execute replaces
            // with the triggering event's source id.
            if (list1.Length == 0 && list2.Length == 0)
            {
                list1 = new Guid[1];
            }
            var server = ((ISecretServerRuleActionDataProvider) ruleActionDataProvider).Server;
            IRuleEngine ruleEng = ruleActionDataProvider.RuleEngine;
            
            // Whitespace is trimmed before the Guid parse; any other malformed profile id throws
            // FormatException and the action is not created.
            return new NotificationRuleAction(ruleEng, server, new Guid(param1.InnerText.Trim()), subRule.ParentRule.ID, list1, list2);
        }
    }

    internal sealed class NotificationRuleAction : RuleActionBase
    {
        private Server _server;
        private Guid _notificationId;
        private Guid _ruleId;
        private Guid[] _deviceIds;
        private Guid[] _deviceGroupIds;

        internal NotificationRuleAction(IRuleEngine ruleEngine, Server server, Guid notificationId, Guid ruleId, Guid[] deviceIds, Guid[] deviceGroupIds)
            :base(ruleEngine)
        {
            _server = server;
            _notificationId = notificationId;
            _ruleId = ruleId;
            _deviceIds = deviceIds;
            _deviceGroupIds = deviceGroupIds;
        }

        /// <summary>
        /// Returns true, if this action handles all action targets. Returns false, if we need an ActionTargetCollection for Execute.
        /// </summary>
        public override bool HandlesAllActionTargets
        {
            get { return true; }
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException(nameof(triggerEvent));
            }

            // Initialize the targeted devices, i.e. the action targeted devices or the event devices if none are specifically set in the action
            Guid[] targetDeviceIds = _deviceIds;

            // The special markers apply only when exactly one device and no group is configured;
            // any other configuration sends the configured devices and groups unchanged.
            if (_deviceIds.Length == 1 && _deviceGroupIds.Length == 0)
            {
                // If the event devices should be used, use those
                if (_deviceIds[0] == Guid.Empty)
                {
                    // The empty-Guid marker from the factory: notify the device that raised the
                    // event.
                    targetDeviceIds = new Guid[1];
                    targetDeviceIds[0] = triggerEvent.SourceId;
                }
                else if (_deviceIds[0] == SpecialActionTargets.DevicesFromMetaData)
                {
                    // The marker is replaced by the items of every device-item target in the
                    // expanded action targets, skipping other target types; duplicates across
                    // targets are kept.
                    if (expandedActionTargets != null)
                    {
                        var actionTargetsAllDeviceIds = new System.Collections.Generic.List<Guid>();
                        foreach (ActionTarget actionTarget in expandedActionTargets)
                        {
                            if (actionTarget.TargetType == ActionTargetType.DeviceItem)
                            {
                                actionTargetsAllDeviceIds.AddRange(actionTarget.TargetItems);
                            }
                        }

                        targetDeviceIds = actionTargetsAllDeviceIds.ToArray();
                    }
                }
            }

            ICallContextInfo callContextUserInfo = VideoOS.Server.Server.Instance.CreateServerServiceCallContextUserInfo();
            // FirstOrDefault gives Guid.Empty when the event names no target device.
            Guid firstTargetedDevice = triggerEvent.TargetDeviceIds.FirstOrDefault();

            SendMultiNotificationCommand command = new SendMultiNotificationCommand(
            _notificationId, _ruleId, triggerEvent.EventTypeId, triggerEvent.SourceId, firstTargetedDevice, targetDeviceIds, _deviceGroupIds, triggerEvent.Time);

            // One command is sent per execution, whatever the number of devices, and Execute does
            // not wait for its result.
            CommandProcessor.ProcessAsync(command, callContextUserInfo, ProcessCommandCallback);
        }

        /// <summary>
        /// The callback returning the result asynchronously.
        /// </summary>
        /// <param name="command">The Command.</param>
        /// <param name="response">The Response.</param>
        internal void ProcessCommandCallback(CommandBase command, ResponseBase response)
        {
            // Only the type names of the command and the response are logged, at debug level.
            Server.Instance.Logger.LogDebug("Command processed. Command={Command}; Response={Response}", command.GetType().ToString(), response.GetType().ToString());
        }
    }
}
