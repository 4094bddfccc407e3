namespace VideoOS.Platform.RuleAction
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Parameters for <code>ActionExecutor:Execute</code>
    /// </summary>
    [DataContract]
    public class ActionExecutionArgs
    {
        /// <summary>
        /// The Messaging Id of the action to be executed.
        /// </summary>
        [DataMember]
        public Guid ActionId { get; set; }

        /// <summary>
        /// Set of Items and/or Groups of Items to target with the action.
        /// </summary>
        [DataMember]
        public ActionTarget[] ActionTargets { get; set; }

        /// <summary>
        /// Triggering event attributes (null if an <code>ActionRequest</code> situation)
        /// </summary>
        [DataMember]
        public TriggerEvent TriggerEvent { get; set; }

        /// <summary>
        /// Deserialization through the data contract does not run this constructor, so any rule
        /// added here is skipped for received objects. A null triggerEvent is accepted and stands
        /// for a direct request with no event.
        /// </summary>
        public ActionExecutionArgs(Guid actionId, ActionTarget[] actionTargets, TriggerEvent triggerEvent)
        {
            this.ActionId = actionId;
            // The caller's array reference is stored as is, so later changes to that array show
            // through this object.
            this.ActionTargets = actionTargets;
            this.TriggerEvent = triggerEvent;
        }
    }

    /// <summary>
    /// An item based target for an action
    /// </summary>
    [DataContract]
    public class ActionTarget
    {
        /// <summary>
        /// The list of Item Group Ids
        /// </summary>
        [DataMember]
        public Guid[] Groups { get; set; }

        /// <summary>
        /// The list of Item Ids
        /// </summary>
        [DataMember]
        public Guid[] Items { get; set; }

        /// <summary>
        /// Neither array is checked, so either may be null or empty; the order of parameters is
        /// items then groups, the reverse of the property order.
        /// </summary>
        public ActionTarget(Guid[] items, Guid[] groups)
        {
            this.Items = items;
            this.Groups = groups;
        }
    }

    /// <summary>
    /// Describes the event that triggered the action (could be a user or anything)
    /// </summary>
    [DataContract]
    public class TriggerEvent
    {
        /// <summary>
        /// A human readable name of the event, ex: "Motion Detected"
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// The <code>Guid</code> of the event type
        /// </summary>
        [DataMember]
        public Guid EventTypeId { get; set; }
        /// <summary>
        /// The <code>Guid</code> of the source Item
        /// </summary>
        [DataMember]
        public Guid SourceId { get; set; }
        /// <summary>
        /// The date and time for when the event occurred
        /// </summary>
        [DataMember]
        public DateTime Time { get; set; }

        public TriggerEvent(string name, Guid eventTypeId, Guid sourceId, DateTime time)
        {
            Name = name;
            EventTypeId = eventTypeId;
            SourceId = sourceId;
            // Stored without conversion, so the DateTime Kind the caller passes is kept.
            Time = time;
        }
    }
}
