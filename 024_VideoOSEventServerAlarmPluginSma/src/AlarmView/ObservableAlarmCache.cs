/*
 * Filters, sorts and picks the newest alarm for a generic observable cache by overriding three of
 * its hooks. MatchFilter applies every condition of an AlarmFilter to one ObservableAlarm as a
 * logical AND, using four private static comparers chosen by the condition's target. OrderItems
 * turns an OrderBy target and direction into a LINQ ordering, and GetLatestItem picks the alarm
 * whose AlarmLine has the latest timestamp. The class keeps no fields, so each override depends
 * only on its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class ObservableAlarmCache : ObservableItemCache<ObservableAlarm, AlarmFilter>
    {
        /// <summary>
        /// The synchronization context is only handed to the base constructor; nothing here stores
        /// or uses it.
        /// </summary>
        public ObservableAlarmCache(SynchronizationContext syncContext)
            : base(syncContext)
        {
        }

        /// <summary>
        /// Returns true only when the item satisfies every condition; an empty condition list
        /// matches every item. Condition.Value is read as a string, int or DateTime depending on
        /// the target, so a value of the wrong runtime type throws InvalidCastException instead of
        /// returning false.
        /// </summary>
        public override bool MatchFilter(AlarmFilter filter, ObservableAlarm item)
        {
            // Starting at true is what lets a filter with no conditions match; each case ANDs its
            // result into this flag.
            bool res = true;
            foreach (Condition condition in filter.Conditions)
            {
                switch (condition.Target)
                {
                    case Target.AssignedTo:
                        // A null condition value or a null item field fails the condition rather
                        // than throwing, and the && chain stops before StringCompare dereferences
                        // either string.
                        res = res && condition.Value != null && item.AssignedTo != null && StringCompare(condition.Operator, (string) condition.Value, item.AssignedTo);
                        break;
                    case Target.CustomTag:
                        res = res && condition.Value != null && item.CustomTag != null && StringCompare(condition.Operator, (string) condition.Value, item.CustomTag);
                        break;
                    case Target.Description:
                        res = res && condition.Value != null && item.Description != null && StringCompare(condition.Operator, (string) condition.Value, item.Description);
                        break;
                    case Target.Id:
                        // The value arrives as text; Guid.Parse throws FormatException on
                        // malformed text, and GuidCompare can only succeed for Equals.
                        res = res && condition.Value != null && GuidCompare(condition.Operator, System.Guid.Parse((string) condition.Value), item.ID);
                        break;
                    case Target.LocalId:
                        // LocalId values are strings parsed here, so "42" works but a non-numeric
                        // or out-of-range string throws, unlike Priority, State and Category
                        // below, which expect a boxed int.
                        res = res && condition.Value != null && IntCompare(condition.Operator, Int32.Parse((string) condition.Value), item.LocalId);
                        break;
                    case Target.Location:
                        res = res && condition.Value != null && item.Location != null && StringCompare(condition.Operator, (string) condition.Value, item.Location);
                        break;
                    case Target.Message:
                        res = res && condition.Value != null && item.Message != null && StringCompare(condition.Operator, (string) condition.Value, item.Message);
                        break;
                    case Target.Name:
                        res = res && condition.Value != null && item.Name != null && StringCompare(condition.Operator, (string) condition.Value, item.Name);
                        break;
                    case Target.ObjectId:
                        res = res && condition.Value != null && GuidCompare(condition.Operator, Guid.Parse((string) condition.Value), item.ObjectId);
                        break;
                    case Target.ObjectValue:
                        res = res && condition.Value != null && item.ObjectValue != null && StringCompare(condition.Operator, (string) condition.Value, item.ObjectValue);
                        break;
                    case Target.Priority:
                        res = res && condition.Value != null && IntCompare(condition.Operator, (int) condition.Value, item.Priority);
                        break;
                    case Target.PriorityName:
                        res = res && condition.Value != null && StringCompare(condition.Operator, (string) condition.Value, item.PriorityName);
                        break;
                    case Target.RuleType:
                        res = res && condition.Value != null && item.RuleType1 != null && StringCompare(condition.Operator, (string) condition.Value, item.RuleType1);
                        break;
                    case Target.Source:
                        res = res && condition.Value != null && item.Source != null && StringCompare(condition.Operator, (string) condition.Value, item.Source);
                        break;
                    case Target.State:
                        res = res && condition.Value != null && IntCompare(condition.Operator, (int) condition.Value, item.State);
                        break;
                    case Target.StateName:
                        res = res && condition.Value != null && StringCompare(condition.Operator, (string) condition.Value, item.StateName);
                        break;
                    case Target.Category:
                        res = res && condition.Value != null && IntCompare(condition.Operator, (int) condition.Value, item.Category);
                        break;
                    case Target.CategoryName:
                        res = res && condition.Value != null && StringCompare(condition.Operator, (string) condition.Value, item.CategoryName);
                        break;
                    case Target.Timestamp:
                        // The value must already be a boxed DateTime; it is compared with the
                        // item's Time.
                        res = res && condition.Value != null && DateTimeCompare(condition.Operator, (DateTime) condition.Value, item.Time);
                        break;
                    case Target.Type:
                        res = res && condition.Value != null && item.Type != null && StringCompare(condition.Operator, (string) condition.Value, item.Type);
                        break;
                    case Target.VendorName:
                        res = res && condition.Value != null && item.Vendor != null && StringCompare(condition.Operator, (string) condition.Value, item.Vendor);
                        break;
                    // Any target without a case here, ZoneName included, fails the whole filter,
                    // even though OrderItems can sort by ZoneName.
                    default:
                        res = false;
                        break;
                }
                // Stops at the first failed condition, so later conditions are never parsed or
                // cast and cannot throw.
                if (res == false)
                {
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// val1 is the condition value and val2 the item's field, and both are upper-cased with the
        /// invariant culture before comparing, so matching ignores case. For example, item "Front
        /// Door" with condition "front" and BeginsWith compares "FRONT DOOR" with "FRONT" and
        /// returns true.
        /// </summary>
        private static bool StringCompare(Operator op, string val1, string val2)
        {
            switch (op)
            {
                case Operator.BeginsWith:
                    return val2.ToUpperInvariant().StartsWith(val1.ToUpperInvariant(), StringComparison.Ordinal);
                case Operator.Contains:
                    return val2.ToUpperInvariant().Contains(val1.ToUpperInvariant());
                case Operator.Equals:
                    return val2.ToUpperInvariant().Equals(val1.ToUpperInvariant());
                case Operator.GreaterThan:
                    // GreaterThan means the item sorts after the condition by ordinal code points
                    // once upper-cased: item "b" against condition "A" compares "B" with "A" and
                    // returns true.
                    return String.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) > 0;
                case Operator.LessThan:
                    return String.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) < 0;
                case Operator.NotEquals:
                    return !val2.ToUpperInvariant().Equals(val1.ToUpperInvariant());
                default:
                    // Unlike the int and date comparers, an unsupported operator throws here, and
                    // the exception propagates out of MatchFilter.
                    throw new ArgumentException("Invalid string filter operator");
            }
        }

        /// <summary>
        /// val1 is the condition value and val2 the item's value, so GreaterThan and LessThan
        /// describe the item. For example, item 5 GreaterThan condition 3 evaluates 3 &lt; 5 and is
        /// true.
        /// </summary>
        private static bool IntCompare(Operator op, int val1, int val2)
        {
            switch (op)
            {
                // The text forms are compared with the item's digits as the string searched.
                // For example, item 123 BeginsWith condition 12 is true.
                case Operator.BeginsWith:
                    return val2.ToString().StartsWith(val1.ToString());
                case Operator.Contains:
                    return val2.ToString().Contains(val1.ToString());
                case Operator.Equals:
                    return val1 == val2;
                case Operator.GreaterThan:
                    return val1 < val2;
                case Operator.LessThan:
                    return val1 > val2;
                case Operator.NotEquals:
                    return val1 != val2;
                default:
                    // Unsupported operators quietly fail the condition instead of throwing.
                    return false;
            }
        }

        /// <summary>
        /// As with IntCompare, val1 is the condition and val2 the item, so GreaterThan means the
        /// item's time is later than the condition's time. Equality is exact to the tick, so a
        /// condition at 10:00:00 does not equal an item at 10:00:00.5.
        /// </summary>
        private static bool DateTimeCompare(Operator op, DateTime val1, DateTime val2)
        {
            switch (op)
            {
                case Operator.Equals:
                    return val1.Equals(val2);
                case Operator.GreaterThan:
                    return val1 < val2;
                case Operator.LessThan:
                    return val1 > val2;
                case Operator.NotEquals:
                    return val1.Equals(val2) == false;
                default:
                    // BeginsWith and Contains have no meaning for dates and fail the condition.
                    return false;
            }
        }

        private static bool GuidCompare(Operator op, Guid val1, Guid val2)
        {
            // Only Equals can succeed; NotEquals and every other operator return false even when
            // the two GUIDs differ.
            return op == Operator.Equals && val1.Equals(val2);
        }

        protected override ObservableAlarm GetLatestItem(IEnumerable<ObservableAlarm> totalItems)
        {
            // Sorts by AlarmLine.Timestamp, not by Time, and takes the last element, so an empty
            // sequence yields null. Because OrderBy is stable, among alarms with equal timestamps
            // the one that came last in the input wins.
            return totalItems.OrderBy(a => a.AlarmLine.Timestamp).LastOrDefault();
        }

        /// <summary>
        /// Builds a deferred LINQ query, so key selectors and comparisons run only when the caller
        /// enumerates the result, and a failure there surfaces at that point. String keys use the
        /// default comparer, under which null sorts before any text when ascending.
        /// </summary>
        protected override IOrderedEnumerable<ObservableAlarm> OrderItems(IEnumerable<ObservableAlarm> items, OrderBy orderBy)
        {
            switch (orderBy.Target)
            {
                case Target.AssignedTo:
                    // Any Order value other than Ascending sorts descending. The LocalId tie-break
                    // is always ascending, so alarms with equal keys keep a fixed order in both
                    // directions: items (B,7), (A,9), (B,2) descending become (B,2), (B,7), (A,9).
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.AssignedTo).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.AssignedTo).ThenBy(item => item.LocalId);
                case Target.CustomTag:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.CustomTag).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.CustomTag).ThenBy(item => item.LocalId);
                case Target.Description:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Description).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Description).ThenBy(item => item.LocalId);
                case Target.Id:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.ID).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.ID).ThenBy(item => item.LocalId);
                // LocalId is the key itself, so no tie-break is added.
                case Target.LocalId:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.LocalId)
                        : items.OrderBy(item => item.LocalId);
                case Target.Location:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Location).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Location).ThenBy(item => item.LocalId);
                case Target.Message:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Message).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Message).ThenBy(item => item.LocalId);
                case Target.Name:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Name).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Name).ThenBy(item => item.LocalId);
                case Target.ObjectId:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.ObjectId).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.ObjectId).ThenBy(item => item.LocalId);
                case Target.ObjectValue:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.ObjectValue).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.ObjectValue).ThenBy(item => item.LocalId);
                case Target.Priority:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Priority).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Priority).ThenBy(item => item.LocalId);
                case Target.PriorityName:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.PriorityName).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.PriorityName).ThenBy(item => item.LocalId);
                case Target.RuleType:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.RuleType1).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.RuleType1).ThenBy(item => item.LocalId);
                case Target.Source:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Source).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Source).ThenBy(item => item.LocalId);
                case Target.State:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.State).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.State).ThenBy(item => item.LocalId);
                case Target.StateName:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.StateName).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.StateName).ThenBy(item => item.LocalId);
                case Target.Category:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Category).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Category).ThenBy(item => item.LocalId);
                case Target.CategoryName:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.CategoryName).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.CategoryName).ThenBy(item => item.LocalId);
                case Target.Timestamp:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Time).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Time).ThenBy(item => item.LocalId);
                case Target.Type:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Type).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Type).ThenBy(item => item.LocalId);
                case Target.VendorName:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Vendor).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Vendor).ThenBy(item => item.LocalId);
                // ZoneName orders by the Zones property, although MatchFilter has no case for this
                // target.
                case Target.ZoneName:
                    return orderBy.Order != Order.Ascending
                        ? items.OrderByDescending(item => item.Zones).ThenBy(item => item.LocalId)
                        : items.OrderBy(item => item.Zones).ThenBy(item => item.LocalId);
                default:
                    // Unknown targets throw at once, before any enumeration, unlike comparison
                    // failures, which wait until the result is read.
                    throw new ArgumentException("Invalid order target");
            }
        }
    }
}
