/*
 * Sends an access request notification as a platform message named
 * AccessControl.AccessRequestedIndication, carrying one AccessRequestedInfo with the system id,
 * the rule id and the triggering event. Instances fix the system and rule ids at construction, so
 * Execute needs only the event; callers that choose the ids per call use the static method
 * directly.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using static VideoOS.Platform.AccessControl.Message;
using VideoOS.Platform.AccessControl.Internal.RuleProcessing;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.EventServer.AccessControl.Domain.EventRuleActions
{
    public class AccessRequestEventRuleAction
    {
        private Guid _accessControlSystemId;
        private Guid _accessControlRuleId;

        public AccessRequestEventRuleAction(Guid accessControlSystemId, Guid accessControlRuleId)
        {
            _accessControlSystemId = accessControlSystemId;
            _accessControlRuleId = accessControlRuleId;
        }

        public ICollection<string> Execute(BaseEvent data)
        {
            ExecuteAccessRequestNotification(data, _accessControlSystemId, _accessControlRuleId);
            // Always returns null; no result strings are produced.
            return null;
        }

        public static void ExecuteAccessRequestNotification(BaseEvent data, Guid accessControlSystemId, Guid accessControlRuleId)
        {
            // Each call sends one message holding a one-element list, so several notifications
            // mean several messages.
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("AccessControl.AccessRequestedIndication")
            {
                Data = new AccessRequestedData()
                {
                    AccessRequestedInfos = new List<AccessRequestedInfo>()
            {
                new AccessRequestedInfo()
                {
                    AccessControlSystemId = accessControlSystemId,
                    AccessControlRuleId = accessControlRuleId,
                    Event = data
                }
            }
                }
            });
        }
    }
}
