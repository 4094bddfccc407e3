using System;
using System.Collections.Generic;
using VideoOS.Event.Server.Event;
using VideoOS.Platform;
using static VideoOS.Platform.AccessControl.Message;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.AccessControl.EventRuleActions
{
    /// <summary>
    /// AccessRequestEventRuleAction.
    /// </summary>
    public class AccessRequestEventRuleAction : EventRuleActionBase
    {
        private Guid _accessControlSystemId;
        private Guid _accessControlRuleId;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessRequestEventRuleAction"/> class.
        /// </summary>
        /// <param name="accessControlSystemId">The access control system id.</param>
        /// <param name="accessControlRuleId">The access control rule id.</param>
        public AccessRequestEventRuleAction(Guid accessControlSystemId, Guid accessControlRuleId)
        {
            // The system and rule ids are fixed when the action is built and reused for every
            // event it handles.
            _accessControlSystemId = accessControlSystemId;
            _accessControlRuleId = accessControlRuleId;
        }

        /// <summary>
        /// Executes the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>ICollection&lt;System.String&gt;.</returns>
        public override ICollection<string> Execute(BaseEvent data)
        {
            ExecuteAccessRequestNotification(data, _accessControlSystemId, _accessControlRuleId);
            // This action produces no strings for the rule engine, so it always returns null.
            return null;
        }

        /// <summary>
        /// Executes the access request notification.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="accessControlSystemId">The access control system id.</param>
        /// <param name="accessControlRuleId">The access control rule id.</param>
        public static void ExecuteAccessRequestNotification(BaseEvent data ,Guid accessControlSystemId, Guid accessControlRuleId)
        {
            // Exactly one AccessRequestedInfo is sent, carrying the configured system and rule ids
            // together with the triggering event. Any receiver has to subscribe to the
            // "AccessControl.AccessRequestedIndication" message id used here.
            EnvironmentManager.Instance.SendMessage(new Message("AccessControl.AccessRequestedIndication") { Data = new AccessRequestedData { AccessRequestedInfos = new List<AccessRequestedInfo>{ new AccessRequestedInfo { AccessControlSystemId = accessControlSystemId, AccessControlRuleId = accessControlRuleId, Event = data } } } });
        }
    }
}
