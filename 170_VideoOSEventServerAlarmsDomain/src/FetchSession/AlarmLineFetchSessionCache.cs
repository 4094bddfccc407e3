/*
 * Orders and filters alarm lines for a fetch session by overriding two hooks of the generic
 * LineFetchSessionCache base. The constructor picks one sort key from the filter, and OrderItems
 * applies it to whatever items it is given, breaking ties by LocalId. MatchFilter checks one line
 * against every condition of a filter, routing each condition by its target to a typed comparer
 * for strings, integers, timestamps or GUIDs. In each comparer call the condition's value comes
 * first and the line's own value second, so operators read as "line value <op> condition value".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.FetchSession;
using Condition = VideoOS.EventServer.Common.Domain.Communication.Condition;
using Target = VideoOS.EventServer.Common.Domain.Communication.Target;

namespace VideoOS.EventServer.Alarms.Domain.FetchSession
{
    /// <summary>
    /// Ties AlarmLine and AlarmFilter to the shared fetch-session cache and supplies the
    /// alarm-specific sort and match rules.
    /// </summary>
    public class AlarmLineFetchSessionCache : LineFetchSessionCache<AlarmLine, AlarmFilter>
    {
        /// <summary>
        /// Fixed when the object is built. Later changes to the filter's Orders array do not affect
        /// sorting.
        /// </summary>
        private readonly OrderBy _orderBy;

        /// <summary>
        /// The filter may be null. The null is still passed to the base constructor, and only this
        /// class's own sort choice falls back to the default.
        /// </summary>
        public AlarmLineFetchSessionCache(AlarmFilter filter)
            : base(filter)
        {
            // Only the first entry of Orders is used and any further entries are ignored. With no
            // usable entry the sort is Timestamp ascending, which is also the case for an empty
            // array.
            if (filter != null && filter.Orders != null && filter.Orders.Length > 0)
                _orderBy = filter.Orders[0];
            else
                _orderBy = new OrderBy()
                {
                    Target = Target.Timestamp,
                    Order = Order.Ascending
                };
        }

        /// <summary>
        /// Throws at call time for an unknown target, because the switch runs right away even
        /// though the returned LINQ ordering is evaluated lazily. Sorting uses the default comparer
        /// for each property type, not the case-insensitive ordinal rules that MatchFilter uses for
        /// strings.
        /// </summary>
        protected override IOrderedEnumerable<FetchCacheData<AlarmLine>> OrderItems(
            IEnumerable<FetchCacheData<AlarmLine>> items)
        {
            // Every branch except LocalId adds ThenBy(LocalId) so that lines with equal keys keep
            // a repeatable order. That secondary sort is always ascending, even when the primary
            // key is descending.
            switch (_orderBy.Target)
            {
                case Target.AssignedTo:
                    // Any Order value other than Descending sorts ascending, so an unset or
                    // unknown order behaves like Ascending.
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.AssignedTo).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.AssignedTo).ThenBy(item => item.Line.LocalId);
                case Target.CustomTag:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.CustomTag).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.CustomTag).ThenBy(item => item.Line.LocalId);
                case Target.Description:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Description).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Description).ThenBy(item => item.Line.LocalId);
                case Target.Id:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Id).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Id).ThenBy(item => item.Line.LocalId);
                // No tiebreaker here, because LocalId is already the key.
                case Target.LocalId:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.LocalId);
                case Target.Location:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Location).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Location).ThenBy(item => item.Line.LocalId);
                case Target.Message:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Message).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Message).ThenBy(item => item.Line.LocalId);
                case Target.Modified:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Modified).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Modified).ThenBy(item => item.Line.LocalId);
                case Target.Name:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Name).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Name).ThenBy(item => item.Line.LocalId);
                // The ObjectId target sorts by the line's SourceId property. The same mapping is
                // used when filtering.
                case Target.ObjectId:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.SourceId).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.SourceId).ThenBy(item => item.Line.LocalId);
                case Target.ObjectValue:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.ObjectValue).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.ObjectValue).ThenBy(item => item.Line.LocalId);
                case Target.Priority:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Priority).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Priority).ThenBy(item => item.Line.LocalId);
                case Target.PriorityName:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.PriorityName).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.PriorityName).ThenBy(item => item.Line.LocalId);
                case Target.RuleType:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.RuleType).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.RuleType).ThenBy(item => item.Line.LocalId);
                case Target.SourceName:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.SourceName).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.SourceName).ThenBy(item => item.Line.LocalId);
                case Target.State:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.State).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.State).ThenBy(item => item.Line.LocalId);
                case Target.StateName:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.StateName).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.StateName).ThenBy(item => item.Line.LocalId);
                case Target.Category:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Category).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Category).ThenBy(item => item.Line.LocalId);
                case Target.CategoryName:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.CategoryName).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.CategoryName).ThenBy(item => item.Line.LocalId);
                case Target.Timestamp:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Timestamp).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Timestamp).ThenBy(item => item.Line.LocalId);
                case Target.Type:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.Type).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Type).ThenBy(item => item.Line.LocalId);
                case Target.VendorName:
                    if (_orderBy.Order != Order.Descending)
                        return items.OrderBy(item => item.Line.VendorName).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.VendorName).ThenBy(item => item.Line.LocalId);
                // Reached for a Target value that has no case above.
                default:
                    throw new ArgumentException("Invalid order target");
            }
        }

        /// <summary>
        /// The result is the logical AND of all conditions. A null or empty Conditions list lets
        /// every line through. Bad condition values throw rather than returning false: a non-string
        /// where a string is cast gives InvalidCastException, and an unparsable Guid or LocalId
        /// gives FormatException.
        /// </summary>
        protected override bool MatchFilter(AlarmFilter filter, AlarmLine item)
        {
            // Starts true so that a filter with no conditions matches.
            var match = true;

            if (filter.Conditions != null)
            {
                foreach (var condition in filter.Conditions)
                {
                    // Each case tests the condition value for null first. Because &&
                    // short-circuits, a null value makes the condition false without reaching the
                    // cast or parse.
                    switch (condition.Target)
                    {
                        case Target.AssignedTo:
                            // For most string targets a null line property also makes the
                            // condition fail, whatever the operator, so NotEqual does not match a
                            // missing value.
                            match &= condition.Value != null && item.AssignedTo != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.AssignedTo);
                            break;
                        case Target.CustomTag:
                            match &= condition.Value != null && item.CustomTag != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.CustomTag);
                            break;
                        case Target.Description:
                            match &= condition.Value != null && item.Description != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.Description);
                            break;
                        // The value is converted through ToString before Guid.Parse, so either a
                        // Guid object or its text form is accepted. GuidCompare then allows only
                        // Equal.
                        case Target.Id:
                            match &= condition.Value != null && GuidCompare(condition.Operator,
                                         Guid.Parse(condition.Value.ToString()), item.Id);
                            break;
                        // LocalId expects its value as a string and parses it with invariant
                        // culture. Priority, State and Category below instead unbox the value and
                        // need an int that was boxed as such.
                        case Target.LocalId:
                            match &= condition.Value != null && IntCompare(condition.Operator,
                                         int.Parse((string)condition.Value, CultureInfo.InvariantCulture),
                                         item.LocalId);
                            break;
                        case Target.Location:
                            match &= condition.Value != null && item.Location != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.Location);
                            break;
                        case Target.Message:
                            match &= condition.Value != null && item.Message != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.Message);
                            break;
                        case Target.Name:
                            match &= condition.Value != null && item.Name != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.Name);
                            break;
                        case Target.ObjectId:
                            match &= condition.Value != null && GuidCompare(condition.Operator,
                                         Guid.Parse(condition.Value.ToString()), item.SourceId);
                            break;
                        case Target.ObjectValue:
                            match &= condition.Value != null && item.ObjectValue != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.ObjectValue);
                            break;
                        // The direct (int) cast is an unboxing. A boxed long or a numeric string
                        // throws InvalidCastException.
                        case Target.Priority:
                            match &= condition.Value != null && IntCompare(condition.Operator,
                                         (int)condition.Value, item.Priority);
                            break;
                        case Target.PriorityName:
                            match &= condition.Value != null && StringCompare(condition.Operator,
                                         (string)condition.Value, item.PriorityName);
                            break;
                        case Target.RuleType:
                            match &= condition.Value != null && item.RuleType != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.RuleType);
                            break;
                        case Target.SourceName:
                            match &= condition.Value != null && item.SourceName != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.SourceName);
                            break;
                        case Target.State:
                            match &= condition.Value != null && IntCompare(condition.Operator,
                                         (int)condition.Value, item.State);
                            break;
                        case Target.StateName:
                            match &= condition.Value != null && StringCompare(condition.Operator,
                                         (string)condition.Value, item.StateName);
                            break;
                        case Target.Category:
                            match &= condition.Value != null && IntCompare(condition.Operator,
                                         (int)condition.Value, item.Category);
                            break;
                        case Target.CategoryName:
                            match &= condition.Value != null && StringCompare(condition.Operator,
                                         (string)condition.Value, item.CategoryName);
                            break;
                        // The value must be a boxed DateTime. Comparison is done by
                        // DateTimeCompare, so BeginsWith and Contains throw for this target.
                        case Target.Timestamp:
                            match &= condition.Value != null && DateTimeCompare(condition.Operator,
                                         (DateTime)condition.Value, item.Timestamp);
                            break;
                        case Target.Type:
                            match &= condition.Value != null && item.Type != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.Type);
                            break;
                        case Target.VendorName:
                            match &= condition.Value != null && item.VendorName != null &&
                                     StringCompare(condition.Operator, (string)condition.Value, item.VendorName);
                            break;

                        // Reached only if no earlier condition has failed. After a failing
                        // condition the loop stops, and a later unsupported target is never
                        // examined.
                        default:
                            throw new ArgumentException("Target not supported", "filter");
                    }

                    // Stops at the first failed condition, since match can no longer become true.
                    // This also skips the parsing and casting of the remaining conditions.
                    if (!match)
                        break;
                }
            }
            return match;
        }

        /// <summary>
        /// val1 is the condition text and val2 is the line's text. All operators ignore case,
        /// either through OrdinalIgnoreCase or by upper-casing both sides with the invariant
        /// culture before an ordinal comparison.
        /// </summary>
        private static bool StringCompare(Operator op, string val1, string val2)
        {
            switch (op)
            {
                // Example: condition "cam" and line "Camera 1" become "CAM" and "CAMERA 1", and
                // StartsWith returns true.
                case Operator.BeginsWith:
                    return val2.ToUpperInvariant().StartsWith(val1.ToUpperInvariant(), StringComparison.Ordinal);
                // IndexOf returns 0 for an empty search string, so an empty condition value
                // matches every non-null line value.
                case Operator.Contains:
                    return val2.IndexOf(val1, StringComparison.OrdinalIgnoreCase) >= 0;
                case Operator.Equal:
                    return val2.Equals(val1, StringComparison.OrdinalIgnoreCase);
                // True when the line's text sorts after the condition text. With condition "B" and
                // line "c", "C" compared to "B" is greater than 0, so the line matches.
                case Operator.GreaterThan:
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) > 0;
                case Operator.LessThan:
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) < 0;
                case Operator.NotEqual:
                    return !val2.Equals(val1, StringComparison.OrdinalIgnoreCase);
                default:
                    throw new ArgumentException("Operator not supported", "op");
            }
        }

        /// <summary>
        /// Equal and NotEqual compare numbers. BeginsWith and Contains compare the invariant
        /// decimal text of both numbers.
        /// </summary>
        private static bool IntCompare(Operator op, int val1, int val2)
        {
            switch (op)
            {
                case Operator.BeginsWith:
                    return val2.ToString(CultureInfo.InvariantCulture).StartsWith(
                        val1.ToString(CultureInfo.InvariantCulture),
                        StringComparison.OrdinalIgnoreCase);
                case Operator.Contains:
                    return val2.ToString(CultureInfo.InvariantCulture)
                        .Contains(val1.ToString(CultureInfo.InvariantCulture));
                case Operator.Equal:
                    return val1 == val2;
                case Operator.GreaterThan:
                    return val1 < val2;
                case Operator.LessThan:
                    return val1 > val2;
                case Operator.NotEqual:
                    return val1 != val2;
                default:
                    throw new ArgumentException("Operator not supported", "op");
            }
        }

        /// <summary>
        /// Same argument order as IntCompare: GreaterThan means the line's Timestamp is later than
        /// the condition value. DateTime equality and ordering use ticks only and ignore
        /// DateTimeKind, so a UTC and a local value with the same ticks count as equal.
        /// </summary>
        private static bool DateTimeCompare(Operator op, DateTime val1, DateTime val2)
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
                    throw new ArgumentException("Operator not supported", "op");
            }
        }

        /// <summary>
        /// Only equality is defined for Guids. Any other operator, including NotEqual, throws
        /// ArgumentException.
        /// </summary>
        private static bool GuidCompare(Operator op, Guid val1, Guid val2)
        {
            if (op == Operator.Equal)
                return val1.Equals(val2);
            throw new ArgumentException("Operator not supported", "op");
        }
    }
}
