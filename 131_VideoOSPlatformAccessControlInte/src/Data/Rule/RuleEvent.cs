using System;
using static VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses.RuleConfigurationSerializeData;

namespace VideoOS.Platform.AccessControl.Internal.Data.Rule
{
    /// <summary>
    /// Base class for rule events
    /// </summary>
    public abstract class RuleEventBase : RuleElementBase
    {
        /// <summary>
        /// Construct a rule event from its serializable data class
        /// </summary>
        internal static RuleEventBase Create(RuleEventBaseData ruleEventBaseData)
        {
            // Type checks run in this order and the first match wins; a data subclass of one of
            // these types would be built as that type. Unknown types and null give null, which the
            // rule constructor skips.
            if (ruleEventBaseData is SystemEventRuleEventData)
                return new SystemEventRuleEvent((SystemEventRuleEventData) ruleEventBaseData);
            if (ruleEventBaseData is AccessControlEventRuleEventData)
                return new AccessControlEventRuleEvent((AccessControlEventRuleEventData) ruleEventBaseData);
            if (ruleEventBaseData is AccessControlEventCategoryRuleEventData)
                return new AccessControlEventCategoryRuleEvent((AccessControlEventCategoryRuleEventData) ruleEventBaseData);
            return null;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public RuleEventBase()
        {
        }
    }

    /// <summary>
    /// Event for every system event
    /// </summary>
    public class SystemEventRuleEvent : RuleEventBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal SystemEventRuleEvent(SystemEventRuleEventData systemEventRuleEventData)
        {
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SystemEventRuleEvent()
        {
        }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // This event carries no parameters, so the data class is created empty and the
            // incoming data object is ignored by the constructor.
            return new SystemEventRuleEventData();
        }
    }

    /// <summary>
    /// Generic event for any access control event
    /// </summary>
    public class AccessControlEventRuleEvent : RuleEventBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal AccessControlEventRuleEvent(AccessControlEventRuleEventData accessControlEventRuleEventData)
        {
            // Only the event type id is taken over; any other data fields are not kept on the rule
            // event.
            EventTypeId = accessControlEventRuleEventData.EventTypeId;
        }

        /// <summary>
        /// Event for internal access control event
        /// </summary>
        /// <param name="eventTypeId">One of the internal events as defined using guids in access control class library</param>
        public AccessControlEventRuleEvent(Guid eventTypeId)
        {
            EventTypeId = eventTypeId;
        }

        /// <summary>
        /// EventTypeId
        /// </summary>
        public Guid EventTypeId { get; private set; }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // Round trip keeps EventTypeId unchanged, including Guid.Empty, which is not checked
            // anywhere here.
            return new AccessControlEventRuleEventData{EventTypeId = EventTypeId};
        }
    }

    /// <summary>
    /// Generic event for any access control category event
    /// </summary>
    public class AccessControlEventCategoryRuleEvent : RuleEventBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal AccessControlEventCategoryRuleEvent(AccessControlEventCategoryRuleEventData accessControlEventCategoryRuleEventData)
        {
            // Only the category id is copied from the data class.
            CategoryId = accessControlEventCategoryRuleEventData.CategoryId;
        }

        /// <summary>
        /// Event for access control event category
        /// </summary>
        /// <param name="categoryId">Access control event category Id. Only events with this category will be used for rule matching</param>
        public AccessControlEventCategoryRuleEvent(Guid categoryId)
        {
            CategoryId = categoryId;
        }

        /// <summary>
        /// Id of category for this rule event
        /// </summary>
        public Guid CategoryId { get; private set; }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // CategoryId is written back unchanged, so Guid.Empty passes through without a check.
            return new AccessControlEventCategoryRuleEventData{CategoryId = CategoryId};
        }
    }
}
