/*
 * Translates each operator-criteria value used in alarm queries into the Target value of the same
 * name in the common communication layer, one switch case per value.
 */
using System;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Alarms.RestApi.Helpers
{
    /// <summary>
    /// Holds no state; its only member is static, so callers use it without creating an instance.
    /// </summary>
    public class AlarmTargetOperatorCriteriaToTargetMapper
    {
        /// <summary>
        /// Pure lookup: for example, AlarmTargetOperatorCriteria.PriorityName returns
        /// Target.PriorityName, and the same input always gives the same output.
        /// </summary>
        public static Target ConvertToTarget(AlarmTargetOperatorCriteria target)
        {
            switch (target)
            {
                case AlarmTargetOperatorCriteria.Id:
                    return Target.Id;
                case AlarmTargetOperatorCriteria.LocalId:
                    return Target.LocalId;
                case AlarmTargetOperatorCriteria.Timestamp:
                    return Target.Timestamp;
                case AlarmTargetOperatorCriteria.SourceName:
                    return Target.SourceName;
                case AlarmTargetOperatorCriteria.Message:
                    return Target.Message;
                case AlarmTargetOperatorCriteria.Type:
                    return Target.Type;
                case AlarmTargetOperatorCriteria.AnalyticDataVendorName:
                    return Target.AnalyticDataVendorName;
                case AlarmTargetOperatorCriteria.AnalyticDataLocation:
                    return Target.AnalyticDataLocation;
                case AlarmTargetOperatorCriteria.Description:
                    return Target.Description;
                case AlarmTargetOperatorCriteria.RuleType:
                    return Target.RuleType;
                case AlarmTargetOperatorCriteria.AnalyticDataObject:
                    return Target.AnalyticDataObject;
                case AlarmTargetOperatorCriteria.StateLevel:
                    return Target.StateLevel;
                case AlarmTargetOperatorCriteria.StateName:
                    return Target.StateName;
                case AlarmTargetOperatorCriteria.PriorityLevel:
                    return Target.PriorityLevel;
                case AlarmTargetOperatorCriteria.PriorityName:
                    return Target.PriorityName;
                case AlarmTargetOperatorCriteria.SourceId:
                    return Target.SourceId;
                case AlarmTargetOperatorCriteria.Name:
                    return Target.Name;
                case AlarmTargetOperatorCriteria.AssignedTo:
                    return Target.AssignedTo;
                case AlarmTargetOperatorCriteria.CategoryLevel:
                    return Target.CategoryLevel;
                case AlarmTargetOperatorCriteria.CategoryName:
                    return Target.CategoryName;
                case AlarmTargetOperatorCriteria.Modified:
                    return Target.Modified;
                case AlarmTargetOperatorCriteria.ZoneName:
                    return Target.ZoneName;
                // Any value without a case, such as an integer cast to the enum, throws
                // ArgumentException naming the value, so an unmapped criterion fails rather than
                // silently picking another field.
                default:
                    throw new ArgumentException($"Invalid argument {target}");
            }
        }
    }
}
