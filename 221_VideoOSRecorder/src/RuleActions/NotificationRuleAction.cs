using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// The targets are devices from the "DeviceIds" and "DeviceGroupIds" parameters.
    /// </summary>
    [RuleActionFactory("VideoOS.CreateNotification", "58E350F3-4827-4255-9348-A8C5C0F0F6D5", ActionTargetType.Device, "DeviceIds", "DeviceGroupIds")]
    internal sealed class NotificationRuleActionFactory : RuleActionFactoryBase
    {
        public NotificationRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }

        #region RuleActionFactoryBase implementation

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            if (subRule == null)
                throw new ArgumentNullException("subRule");

            XmlNode notificationIdNode = GetActionParameterByName(actionNode, "ProfileId");
            if (notificationIdNode == null)
                throw new RuleConfigurationException("ProfileId parameter for CreateNotification action was not found");

            Guid[] deviceIds = BuildGuidArray(GetActionParameterByName(actionNode, "DeviceIds"));
            Guid[] deviceGroupIds = BuildGuidArray(GetActionParameterByName(actionNode, "DeviceGroupIds"));
            // When no devices or groups are configured, Guid.Empty is stored as a marker. Execute
            // replaces it with the source of the trigger event.
            if (deviceIds.Length == 0 && deviceGroupIds.Length == 0)
            {
                deviceIds = new[] {Guid.Empty};
            }

            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            // The profile id is trimmed before it is parsed, so whitespace around it in the XML is
            // accepted. Text that is not a Guid makes the constructor throw a FormatException.
            return new NotificationRuleAction(deviceGroupIds, new Guid(notificationIdNode.InnerText.Trim()), subRule.ParentRule.ID, Recorder.Instance.RecorderId, deviceIds, ruleEngine);
        }

        #endregion RuleActionFactoryBase implementation
    }

    internal sealed class NotificationRuleAction : RecorderRuleActionBase
    {
        private Guid _notificationId;
        private Guid _ruleId;
        private Guid _recorderId;
        private Guid[] _deviceIds;
        private Guid[] _deviceGroupIds;

        public NotificationRuleAction(Guid[] deviceGroupIds, Guid notificationId, Guid ruleId, Guid recorderId, Guid[] deviceIds, IRuleEngine ruleEngine)
            : base(ruleEngine)
        {
            _notificationId = notificationId;
            _ruleId = ruleId;
            _recorderId = recorderId;
            _deviceIds = deviceIds;
            _deviceGroupIds = deviceGroupIds;
        }

        #region RuleActionBase implementation

        /// <summary>
        /// Does this rule action handle all the action targets at once?
        /// </summary>
        /// This property can be used by the engine to determine if it needs to expand this rule action to
        /// multiple rule actions (one for each action target).
        /// <value><see langword="true"/> if this rule action handles all action targets; otherwise <see langword="false"/>.</value>
        public override bool HandlesAllActionTargets
        {
            // Returning true means the engine passes a null target collection unless it supplies
            // compound targets. Execute therefore resolves the target devices itself.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Execute the rule action.
        /// </summary>
        /// This method must be implemented by a rule action.
        /// <param name="expandedActionTargets">
        /// The action targets that this rule action should be executed on, if relevant for the specific rule action.
        /// If <see cref="HandlesAllActionTargets"/> returns <see langword="true"/> then this parameter will be <see langword="null"/>.
        /// </param>
        /// <param name="triggerEvent">The event that triggered the rule action execution.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            if (triggerEvent.IsGlobal)
            {
                return;
            }

            Guid[] targetCams = _deviceIds;
            // The special markers are only recognised when they are the single device id and no
            // groups are configured. Otherwise the configured ids are sent as they are.
            if (_deviceIds.Length == 1 && _deviceGroupIds.Length == 0)
            {
                if (_deviceIds[0] == Guid.Empty)
                {
                    targetCams = new[] { triggerEvent.SourceId };
                }
                else if (_deviceIds[0] == SpecialActionTargets.DevicesFromMetaData)
                {
                    // The cameras should already have been determined by a previous action (Generate Metadata)
                    // Use the target items from the compound action target.
                    if (expandedActionTargets != null)
                    {
                        // This applies when expandedActionTargets is null and the
                        // DevicesFromMetaData marker is used. In that case the marker id itself is
                        // sent as the target.
                        List<Guid> ids = new List<Guid>();
                        foreach (ActionTarget target in expandedActionTargets)
                        {
                            if (target.TargetType == ActionTargetType.Device)
                            {
                                ids.AddRange(target.TargetItems);
                            }
                        }
                        targetCams = ids.ToArray();
                    }
                }
            }


            // The device group ids are sent unchanged, and the receiver expands them.
            Recorder.Instance.CommunicationManager.SendMultiNotificationAsync(_notificationId, _ruleId, triggerEvent.EventTypeId, triggerEvent.SourceId, _recorderId, targetCams, _deviceGroupIds, triggerEvent.Time);
        }

        #endregion RuleActionBase implementation
    }
}
