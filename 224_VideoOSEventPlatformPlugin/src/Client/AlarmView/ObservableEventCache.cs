/*
 * Specializes the generic item cache for events by supplying how event lists are sorted and how
 * one event is tested against a filter. OrderItems picks a sort key from the target. MatchFilter
 * walks the conditions and sends each to a typed comparison helper that takes the filter's value
 * first and the event's value second. The SynchronizationContext is passed straight to the base
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    using System.Threading;

    /// <summary>
    /// Represents cache of events - AlarmManager 
    /// </summary>
    public class ObservableEventCache : ObservableItemCache<ObservableEvent, EventFilter>
    {
        public ObservableEventCache(SynchronizationContext syncContext) : base(syncContext)
        {
        }

        /// <summary>
        /// Sorts by Name for Message and by Time for Time; any order other than Ascending sorts
        /// descending. Ties always fall back to LocalId ascending, so equal keys keep a fixed
        /// sequence. Source and all other targets throw ArgumentException.
        /// </summary>
        protected override IOrderedEnumerable<ObservableEvent> OrderItems(IEnumerable<ObservableEvent> items, OrderBy orderBy)
        {
            switch (orderBy.Target)
            {
                case Target.Message:
                    if (orderBy.Order != VideoOS.Platform.Proxy.Alarm.Order.Ascending)
                        return items.OrderByDescending(item => item.Name).ThenBy(item => item.LocalId);
                    else
                        return items.OrderBy(item => item.Name).ThenBy(item => item.LocalId);
                case Target.Time:
                    if (orderBy.Order != VideoOS.Platform.Proxy.Alarm.Order.Ascending)
                        return items.OrderByDescending(item => item.Time).ThenBy(item => item.LocalId);
                    else
                        return items.OrderBy(item => item.Time).ThenBy(item => item.LocalId);
                case Target.Source:
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Conditions are combined with AND: result starts true, so an empty list matches every
        /// event, and the loop stops at the first failing condition. A condition with a null value
        /// or a null event field fails rather than throws. A value of the wrong type makes the cast
        /// throw, and a non-GUID string makes Guid.Parse throw FormatException.
        /// </summary>
        public override bool MatchFilter(AlarmFilter filter, ObservableEvent item)
        {
            bool result = true;
            foreach (var condition in filter.Conditions)
            {
                switch (condition.Target)
                {
                    // AlarmItem properties:
                    case Target.Category:
                        result &= condition.Value != null && item.CustomTag != null && StringCompare(condition.Operator, (string)condition.Value, item.CustomTag);
                        break;
                    case Target.CategoryId:
                        // The filter value arrives as a string and is parsed here; only Equal can
                        // succeed in GuidCompare.
                        result &= condition.Value != null && GuidCompare(condition.Operator, Guid.Parse((string)condition.Value), item.ID);
                        break;
                    case Target.LocalId:
                        result &= condition.Value != null && IntCompare(condition.Operator, (int)condition.Value, item.LocalId);
                        break;
                    case Target.LocalizedDescription:
                        result &= condition.Value != null && item.Message != null && StringCompare(condition.Operator, (string)condition.Value, item.Message);
                        break;
                    case Target.Message:
                        result &= condition.Value != null && item.Name != null && StringCompare(condition.Operator, (string)condition.Value, item.Name);
                        break;
                    case Target.OwnerId:
                        result &= condition.Value != null && GuidCompare(condition.Operator, Guid.Parse((string)condition.Value), item.ObjectId);
                        break;
                    case Target.OwnerValue:
                        result &= condition.Value != null && item.ObjectValue != null && StringCompare(condition.Operator, (string)condition.Value, item.ObjectValue);
                        break;
                    case Target.RuleType:
                        result &= condition.Value != null && item.RuleType1 != null && StringCompare(condition.Operator, (string)condition.Value, item.RuleType1);
                        break;
                    case Target.Source:
                        result &= condition.Value != null && item.Source != null && StringCompare(condition.Operator, (string)condition.Value, item.Source);
                        break;
                    case Target.Time:
                        result &= condition.Value != null && DateTimeCompare(condition.Operator, (DateTime)condition.Value, item.Time);
                        break;
                    case Target.EventType:
                        result &= condition.Value != null && item.Type != null && StringCompare(condition.Operator, (string)condition.Value, item.Type);
                        break;
                    case Target.Vendor:
                        result &= condition.Value != null && item.Vendor != null && StringCompare(condition.Operator, (string)condition.Value, item.Vendor);
                        break;
                    // A target with no case here rejects the event instead of being ignored.
                    default:
                        result = false;
                        break;
                }
                if (!result)
                    break;
            }

            return result;
        }

        /// <summary>
        /// val1 is the filter value and val2 the event's value; both are upper-cased with the
        /// invariant culture, so matching ignores case. For example, filter "cam" with BeginsWith
        /// matches "Camera 1". An operator outside the six listed throws, unlike the int and date
        /// helpers, which return false.
        /// </summary>
        private bool StringCompare(Operator op, string val1, string val2)
        {
            switch (op)
            {
                case Operator.BeginsWith:
                    return val2.ToUpperInvariant().StartsWith(val1.ToUpperInvariant(), StringComparison.Ordinal);
                case Operator.Contains:
                    return val2.ToUpperInvariant().Contains(val1.ToUpperInvariant());
                case Operator.Equal:
                    return val2.ToUpperInvariant().Equals(val1.ToUpperInvariant());
                case Operator.GreaterThan:
                    // Ordinal comparison of the upper-cased strings: GreaterThan holds when the
                    // event's value sorts after the filter value, so "b" is greater than "a" once
                    // both become "B" and "A".
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) > 0;
                case Operator.LessThan:
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) < 0;
                case Operator.NotEqual:
                    return !val2.ToUpperInvariant().Equals(val1.ToUpperInvariant());
                default:
                    throw new ArgumentException("Invalid string filter operator");
            }
        }

        private bool IntCompare(Operator op, int val1, int val2)
        {
            switch (op)
            {
                case Operator.BeginsWith:
                    return val1.ToString().StartsWith(val2.ToString());
                case Operator.Contains:
                    return val1.ToString().Contains(val2.ToString());
                case Operator.Equal:
                    // Here val1 is the filter value, so GreaterThan holds when the event's LocalId
                    // exceeds it; for example, filter 5 and LocalId 7 gives 5 < 7, which is true.
                    return val1 == val2;
                case Operator.GreaterThan:
                    return val1 < val2;
                case Operator.LessThan:
                    return val1 > val2;
                case Operator.NotEqual:
                    return val1 != val2;
                default:
                    return false;
            }
        }

        /// <summary>
        /// As in the int helper, GreaterThan means the event's time is later than the filter time;
        /// BeginsWith and Contains fall to default and return false.
        /// </summary>
        private bool DateTimeCompare(Operator op, DateTime val1, DateTime val2)
        {
            switch (op)
            {
                case Operator.Equal:
                    return val1.Equals(val2);
                case Operator.GreaterThan:
                    return val1 < val2;
                case Operator.LessThan:
                    return val1 > val2;
                case Operator.NotEqual:
                    return !val1.Equals(val2);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only Equal is supported; every other operator yields false, so a NotEqual condition on
        /// an id never matches.
        /// </summary>
        private bool GuidCompare(Operator op, Guid val1, Guid val2)
        {
            switch (op)
            {
                case Operator.Equal:
                    return val1.Equals(val2);
                default:
                    return false;
            }
        }
    }


}
