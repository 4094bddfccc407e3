/*
 * Translates the criterion a REST client names into the Target value from the common communication
 * domain. Every case maps one to one, except that Type and TypeGroup both map to Target.EventType.
 * Any value without a case throws ArgumentException.
 */
using System;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Events.RestApi.Dto;

namespace VideoOS.EventServer.Events.RestApi.Helpers
{
    public class EventTargetOperatorCriteriaToTargetMapper
    {
        /// <summary>
        /// Static and stateless: each call only reads its argument, so it can be used from any
        /// thread without an instance.
        /// </summary>
        public static Target ConvertToTarget(EventTargetOperatorCriteria target)
        {
            switch (target)
            {
                case EventTargetOperatorCriteria.Id:
                    return Target.Id;
                case EventTargetOperatorCriteria.LocalId:
                    return Target.LocalId;
                case EventTargetOperatorCriteria.Timestamp:
                    return Target.Timestamp;
                case EventTargetOperatorCriteria.SourceId:
                    return Target.SourceId;
                case EventTargetOperatorCriteria.SourceName:
                    return Target.SourceName;
                case EventTargetOperatorCriteria.Message:
                    return Target.Message;
                case EventTargetOperatorCriteria.Type:
                    return Target.EventType;
                case EventTargetOperatorCriteria.TypeName:
                    return Target.EventTypeName;
                // TypeGroup shares EventType with Type, so the returned Target alone cannot tell
                // the two criteria apart; a caller needing the difference must keep the original
                // criterion.
                case EventTargetOperatorCriteria.TypeGroup:
                    return Target.EventType;
                case EventTargetOperatorCriteria.AnalyticDataVendorName:
                    return Target.AnalyticDataVendorName;
                case EventTargetOperatorCriteria.AnalyticDataObjectValue:
                    return Target.AnalyticDataObjectValue;
                case EventTargetOperatorCriteria.AnalyticDataObjectData:
                    return Target.AnalyticDataObjectData;
                case EventTargetOperatorCriteria.AnalyticDataRulesName:
                    return Target.AnalyticDataRuleName;
                case EventTargetOperatorCriteria.Name:
                    return Target.Name;
                case EventTargetOperatorCriteria.Tag:
                    return Target.Tag;
                default:
                    // Reached by any value not listed, including an integer cast to the enum that
                    // matches no member; the message names that value.
                    throw new ArgumentException($"Invalid argument {target}");
            }
        }
    }
}
