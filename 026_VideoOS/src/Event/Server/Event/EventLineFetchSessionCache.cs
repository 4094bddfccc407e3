/*
 * Filters and sorts event lines for a fetch session, using the conditions and first sort order
 * from an EventFilter. The constructor chooses one sort key and direction, and OrderItems applies
 * it with LocalId as a tie-breaker. MatchFilter tests one line against every condition in the
 * filter it is given. It hands each condition to a typed helper (string, int, DateTime or Guid),
 * chosen by the condition's target.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Event
{
    /// <summary>
    /// Cache which hold all items that are applicable to send to client.
    /// </summary>
    public class EventLineFetchSessionCache :
        LineFetchSessionCache<EventLine, EventFilter>
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards. Every OrderItems call uses it, so
        /// the sort cannot change during the cache's life.
        /// </summary>
        private OrderBy _orderBy;

        /// <summary>
        /// Creates a new instance of the EventLineFetchSessionCache class.
        /// </summary>
        public EventLineFetchSessionCache(EventFilter filter)
            : base(filter)
        {
            // A null filter, a null Orders list and an empty Orders list all fall back to
            // ascending timestamp. Only the first entry is used, and any later orders are ignored.
            if (filter != null && filter.Orders != null && filter.Orders.Any())
            {
                _orderBy = filter.Orders[0];
            }
            else
            {
                _orderBy = new OrderBy
                {
                    Target = Target.Timestamp,
                    Order = Order.Ascending
                };
            }
            
        }

        /// <summary>
        /// Returns an IOrderedEnumerable, so a caller can chain further ThenBy keys. LINQ defers
        /// the sort until the result is enumerated. Every target except LocalId adds ascending
        /// LocalId as a secondary key. For example, two lines with the same Name and LocalIds 7 and
        /// 3 always come out as 3 then 7.
        /// </summary>
        protected override IOrderedEnumerable<FetchCacheData<EventLine>> OrderItems(IEnumerable<FetchCacheData<EventLine>> items)
        {
            switch (_orderBy.Target)
            {
                case Target.Name:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.Name).ThenBy(item => item.Line.LocalId);
                    // Descending flips only the primary key. The LocalId tie-break stays
                    // ascending, so equal names still list lower LocalIds first.
                    return items.OrderByDescending(item => item.Line.Name).ThenBy(item => item.Line.LocalId);
                case Target.Timestamp:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.Timestamp).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Timestamp).ThenBy(item => item.Line.LocalId);
                case Target.CustomTag:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.CustomTag).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.CustomTag).ThenBy(item => item.Line.LocalId);
                case Target.Id:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.Id).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Id).ThenBy(item => item.Line.LocalId); 
                // LocalId is the key itself, so no tie-breaker is added and the requested
                // direction applies to it directly.
                case Target.LocalId:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.LocalId); 
                case Target.Message:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.Message).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Message).ThenBy(item => item.Line.LocalId);
                // The ObjectId target sorts by the line's SourceId.
                case Target.ObjectId:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.SourceId).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.SourceId).ThenBy(item => item.Line.LocalId); 
                case Target.ObjectValue:
                     if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.ObjectValue).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.ObjectValue).ThenBy(item => item.Line.LocalId);
                case Target.RuleType:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.RuleType).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.RuleType).ThenBy(item => item.Line.LocalId);
                case Target.SourceName:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.SourceName).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.SourceName).ThenBy(item => item.Line.LocalId);
                case Target.Type:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.Type).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.Type).ThenBy(item => item.Line.LocalId);
                case Target.VendorName:
                    if (_orderBy.Order == Order.Ascending)
                        return items.OrderBy(item => item.Line.VendorName).ThenBy(item => item.Line.LocalId);
                    return items.OrderByDescending(item => item.Line.VendorName).ThenBy(item => item.Line.LocalId);
                // Any Target value without a case here throws when ordering is requested, so a new
                // target needs its own case.
                default:
                    throw new ArgumentException("Unknown target");
            }
        }

        /// <summary>
        /// Combines all conditions with AND. A null or empty Conditions list gives true, and so
        /// does a condition whose Target has no case below. Only the filter passed in is read here;
        /// the stored sort order plays no part.
        /// </summary>
        protected override bool MatchFilter(EventFilter filter, EventLine item)
        {
            var result = true;
            if (filter.Conditions != null)
            {
                foreach (var condition in filter.Conditions)
                {
                    switch (condition.Target)
                    {
                        case Target.Name:
                            // A null condition value or a null field on the line makes the
                            // condition fail. This holds for NotEquals too, so a line with no Name
                            // never passes any Name condition.
                            result = result && (condition.Value != null && item.Name != null && StringCompare(condition.Operator, (string)condition.Value, item.Name));
                            break;
                        case Target.Timestamp:
                            // The condition value must be a boxed DateTime, because this cast
                            // throws for any other type. The string-based targets instead cast
                            // their value to string.
                            result = result && condition.Value != null && DateTimeCompare(condition.Operator, (DateTime)condition.Value, item.Timestamp);
                            break;
                        case Target.CustomTag:
                            result = result && (condition.Value != null && item.CustomTag != null && StringCompare(condition.Operator, (string)condition.Value, item.CustomTag));
                            break;
                        case Target.Id:
                            // The Id value arrives as text and is parsed, so a malformed GUID
                            // string throws FormatException. Only Equals is accepted for it.
                            result = result && (condition.Value != null && GuidCompare(condition.Operator, System.Guid.Parse((string)condition.Value), item.Id));
                            break;
                        case Target.LocalId:
                            // Parsed with the invariant culture. Text that is not a whole number,
                            // or that falls outside the int range, throws.
                            result = result && (condition.Value != null && IntCompare(condition.Operator, int.Parse((string)condition.Value, CultureInfo.InvariantCulture), item.LocalId));
                            break;
                        case Target.Message:
                            result = result && (condition.Value != null && item.Message != null && StringCompare(condition.Operator, (string)condition.Value, item.Message));
                            break;
                        case Target.ObjectId:
                            // The ObjectId target is matched against the line's SourceId.
                            result = result && (condition.Value != null && GuidCompare(condition.Operator, System.Guid.Parse((string)condition.Value), item.SourceId));
                            break;
                        case Target.ObjectValue:
                            result = result && (condition.Value != null && item.ObjectValue != null && StringCompare(condition.Operator, (string)condition.Value, item.ObjectValue));
                            break;
                        case Target.RuleType:
                            result = result && (condition.Value != null && item.RuleType != null && StringCompare(condition.Operator, (string)condition.Value, item.RuleType));
                            break;
                        case Target.SourceName:
                            result = result && (condition.Value != null && item.SourceName != null && StringCompare(condition.Operator, (string)condition.Value, item.SourceName));
                            break;
                        case Target.Type:
                            result = result && (condition.Value != null && item.Type != null && StringCompare(condition.Operator, (string)condition.Value, item.Type));
                            break;
                        case Target.VendorName:
                            result = result && (condition.Value != null && item.VendorName != null && StringCompare(condition.Operator, (string)condition.Value, item.VendorName));
                            break;
                    }
                    // Stops at the first failing condition. Later conditions, and any parse or
                    // cast exceptions they would raise, are never evaluated.
                    if (result == false)
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// val1 is the condition value and val2 is the line's field. Both are upper-cased with the
        /// invariant culture, so matching ignores case. GreaterThan and LessThan compare the line
        /// against the condition in ordinal order. For example, with condition "b" and line
        /// "apple", "APPLE" sorts before "B", so LessThan is true.
        /// </summary>
        private bool StringCompare(Operator op, string val1, string val2)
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
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) > 0;
                case Operator.LessThan:
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) < 0;
                case Operator.NotEquals:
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
                    return val2.ToString(CultureInfo.InvariantCulture).StartsWith(val1.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
                case Operator.Contains:
                    return val2.ToString(CultureInfo.InvariantCulture).Contains(val1.ToString(CultureInfo.InvariantCulture));
                case Operator.Equals:
                    return val1 == val2;
                case Operator.GreaterThan:
                    return val1 < val2;
                case Operator.LessThan:
                    return val1 > val2;
                case Operator.NotEquals:
                    return val1 != val2;
                default:
                    throw new ArgumentException("Operator not supported");
            }
        }

        /// <summary>
        /// Follows the same direction convention as IntCompare: GreaterThan means the line's
        /// timestamp is later than the condition's. DateTime.Equals compares ticks only, so two
        /// values with the same ticks but a different Kind count as equal. BeginsWith and Contains
        /// throw.
        /// </summary>
        private bool DateTimeCompare(Operator op, DateTime val1, DateTime val2)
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
                    return !val1.Equals(val2);
                default:
                    throw new ArgumentException("Operator not supported");
            }
        }

        /// <summary>
        /// Equals is the only supported operator. NotEquals and every other operator throw, so a
        /// Guid target can only match exactly.
        /// </summary>
        private bool GuidCompare(Operator op, System.Guid val1, System.Guid val2)
        {
            switch (op)
            {
                case Operator.Equals:
                    return val1.Equals(val2);
                default:
                    throw new ArgumentException("Operator not supported");
            }
        }
        
    }        
}
