/*
 * Filters and sorts alarm lines for a cached fetch session by overriding the ordering and matching
 * hooks of the generic LineFetchSessionCache base. The constructor fixes one sort key from the
 * filter, and OrderItems reads that key on every call. MatchFilter goes through the filter's
 * conditions and passes each one to a typed helper (string, int, DateTime or Guid) that tests the
 * alarm line's field against the condition value. In every helper the first value is the
 * condition's and the second is the line's, so GreaterThan means the line's field is the larger
 * one. An unsupported target or operator raises ArgumentException instead of returning a
 * non-match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// The base class is given the filter and AlarmLine as the line type, and this class supplies
    /// only the alarm-specific sort order and condition checks.
    /// </summary>
    public class AlarmLineFetchSessionCache : LineFetchSessionCache<VideoOS.Event.Server.WebService.Alarm.AlarmLine, VideoOS.Event.Server.WebService.Alarm.AlarmFilter>
    {
        /// <summary>
        /// Holds the single sort key chosen in the constructor; OrderItems only reads it, so the
        /// sort order cannot change during the session.
        /// </summary>
        private OrderBy _orderBy;

        /// <summary>
        /// A null filter, a null Orders list or an empty one all produce the default order, so
        /// _orderBy is never null after construction.
        /// </summary>
        public AlarmLineFetchSessionCache(AlarmFilter filter) : base(filter)
        {
            if (filter != null && filter.Orders != null && filter.Orders.Any())
            {
                // Only the first entry of Orders is used. Any further entries are ignored, and
                // secondary ordering comes solely from the LocalId tie-break in OrderItems.
                _orderBy = filter.Orders[0];
                return;
            }
            // The default is oldest alarm first: Timestamp, ascending.
            _orderBy = new VideoOS.Event.Server.WebService.Alarm.OrderBy()
            {
                Target = VideoOS.Event.Server.WebService.Alarm.Target.Timestamp,
                Order = VideoOS.Event.Server.WebService.Alarm.Order.Ascending
            };
        }
        

        /// <summary>
        /// Builds a LINQ ordering from _orderBy. The switch runs when this method is called, so an
        /// unsupported target throws right away, while the returned sequence is sorted lazily when
        /// it is enumerated. String keys use the default comparer, which compares by culture, and
        /// in ascending order a null key sorts before any non-null key.
        /// </summary>
        protected override IOrderedEnumerable<FetchCacheData<VideoOS.Event.Server.WebService.Alarm.AlarmLine>> OrderItems(IEnumerable<FetchCacheData<VideoOS.Event.Server.WebService.Alarm.AlarmLine>> items)
        {
            // Each case sorts on the chosen field in the requested direction and then by LocalId
            // ascending. The tie-break gives lines with equal keys a repeatable order. For
            // example, two lines both named "Door" with LocalId 7 and 3 come out as 3, then 7, in
            // either direction.
            switch (_orderBy.Target)
            {
                case VideoOS.Event.Server.WebService.Alarm.Target.Name:
                    // Any Order value other than Descending, including values added later, sorts
                    // ascending.
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Name; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Name; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.Timestamp:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Timestamp; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Timestamp; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.AssignedTo:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.AssignedTo; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.AssignedTo; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.CustomTag:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.CustomTag; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.CustomTag; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.Description:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Description; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Description; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.Id:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Id; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Id; }).ThenBy((item) => { return item.Line.LocalId; });
                // LocalId is the sort key here, so no tie-break is added.
                case VideoOS.Event.Server.WebService.Alarm.Target.LocalId:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.Location:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Location; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Location; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.Message:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Message; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Message; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.Modified:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Modified; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Modified; }).ThenBy((item) => { return item.Line.LocalId; });
                // The ObjectId target sorts on the line's SourceId property, the same field its
                // filter condition tests.
                case VideoOS.Event.Server.WebService.Alarm.Target.ObjectId:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.SourceId; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.SourceId; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.ObjectValue:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.ObjectValue; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.ObjectValue; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.Priority:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Priority; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Priority; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.PriorityName:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.PriorityName; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.PriorityName; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.RuleType:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.RuleType; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.RuleType; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.SourceName:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.SourceName; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.SourceName; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.State:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.State; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.State; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.StateName:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.StateName; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.StateName; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.Category:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Category; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Category; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.CategoryName:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.CategoryName; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.CategoryName; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.Type:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.Type; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.Type; }).ThenBy((item) => { return item.Line.LocalId; });
                case VideoOS.Event.Server.WebService.Alarm.Target.VendorName:
                    if (_orderBy.Order == VideoOS.Event.Server.WebService.Alarm.Order.Descending)
                        return items.OrderByDescending((item) => { return item.Line.VendorName; }).ThenBy((item) => { return item.Line.LocalId; });
                    else
                        return items.OrderBy((item) => { return item.Line.VendorName; }).ThenBy((item) => { return item.Line.LocalId; });
                // Targets not listed, such as a new enum value, fail instead of leaving the items
                // unsorted.
                default:
                    throw new ArgumentException("Invalid order target");
            }
        }

        /// <summary>
        /// Returns true only when the line meets every condition, so conditions are combined with
        /// AND. A null or empty Conditions list matches every line. A condition whose Value is null
        /// never matches, and for most string targets a null field on the line also fails the
        /// condition.
        /// </summary>
        protected override bool MatchFilter(AlarmFilter filter, AlarmLine item)
        {
            // Starts as true, so a filter with no conditions accepts the line.
            bool isMatch = true;

            if (filter.Conditions != null)
            {
                foreach (Condition con in filter.Conditions)
                {
                    // The type of con.Value must fit its target. String targets cast it to string.
                    // Id and ObjectId parse it with Guid.Parse, and LocalId parses it from a
                    // string with int.Parse. Priority, State and Category unbox an int, and
                    // Timestamp unboxes a DateTime. A value of the wrong type throws
                    // InvalidCastException or FormatException instead of returning false.
                    switch (con.Target)
                    {
                        case VideoOS.Event.Server.WebService.Alarm.Target.AssignedTo:
                            // Each check has the form "value present && field present && compare".
                            // The && operator short-circuits, so the cast and comparison run only
                            // once both nulls are ruled out.
                            isMatch &= (con.Value != null && item.AssignedTo != null && StringCompare(con.Operator, (string)con.Value, item.AssignedTo));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.CustomTag:
                            isMatch &= (con.Value != null && item.CustomTag != null && StringCompare(con.Operator, (string)con.Value, item.CustomTag));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.Description:
                            isMatch &= (con.Value != null && item.Description != null && StringCompare(con.Operator, (string)con.Value, item.Description));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.Id:
                            // Guid.Parse throws FormatException if the string is not a GUID, and
                            // GuidCompare accepts only Equals.
                            isMatch &= (con.Value != null && item.Id != null && GuidCompare(con.Operator, Guid.Parse((string)con.Value), item.Id));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.LocalId:
                            // LocalId expects its value as text parsed with the invariant culture.
                            // For example, "42" is the int 42. Priority below expects a boxed int
                            // instead.
                            isMatch &= (con.Value != null && IntCompare(con.Operator, int.Parse((string)con.Value, CultureInfo.InvariantCulture), item.LocalId));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.Location:
                            isMatch &= (con.Value != null && item.Location != null && StringCompare(con.Operator, (string)con.Value, item.Location));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.Message:
                            isMatch &= (con.Value != null && item.Message != null && StringCompare(con.Operator, (string)con.Value, item.Message));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.Name:
                            isMatch &= (con.Value != null && item.Name != null && StringCompare(con.Operator, (string)con.Value, item.Name));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.ObjectId:
                            // ObjectId conditions test the line's SourceId, matching the sort in
                            // OrderItems.
                            isMatch &= (con.Value != null && item.SourceId != null && GuidCompare(con.Operator, Guid.Parse((string)con.Value), item.SourceId));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.ObjectValue:
                            isMatch &= (con.Value != null && item.ObjectValue != null && StringCompare(con.Operator, (string)con.Value, item.ObjectValue));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.Priority:
                            // The value must be a boxed int. A string such as "3" fails the
                            // unboxing cast.
                            isMatch &= (con.Value != null && IntCompare(con.Operator, (int)con.Value, item.Priority));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.PriorityName:
                            isMatch &= (con.Value != null && StringCompare(con.Operator, (string)con.Value, item.PriorityName));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.RuleType:
                            isMatch &= (con.Value != null && item.RuleType != null && StringCompare(con.Operator, (string)con.Value, item.RuleType));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.SourceName:
                            isMatch &= (con.Value != null && item.SourceName != null && StringCompare(con.Operator, (string)con.Value, item.SourceName));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.State:
                            isMatch &= (con.Value != null && IntCompare(con.Operator, (int)con.Value, item.State));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.StateName:
                            isMatch &= (con.Value != null && StringCompare(con.Operator, (string)con.Value, item.StateName));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.Category:
                            isMatch &= (con.Value != null && IntCompare(con.Operator, (int)con.Value, item.Category));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.CategoryName:
                            isMatch &= (con.Value != null && StringCompare(con.Operator, (string)con.Value, item.CategoryName));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.Timestamp:
                            // The value must be a boxed DateTime. It is compared with the DateTime
                            // helper, which does not support BeginsWith or Contains.
                            isMatch &= (con.Value != null && item.Timestamp != null && DateTimeCompare(con.Operator, (DateTime)con.Value, item.Timestamp));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.Type:
                            isMatch &= (con.Value != null && item.Type != null && StringCompare(con.Operator, (string)con.Value, item.Type));
                            break;
                        case VideoOS.Event.Server.WebService.Alarm.Target.VendorName:
                            isMatch &= (con.Value != null && item.VendorName != null && StringCompare(con.Operator, (string)con.Value, item.VendorName));
                            break;
                        default:
                            // An unknown target throws only if it is reached. An earlier failed
                            // condition exits the loop first, so the condition after it is never
                            // examined.
                            throw new ArgumentException();
                    }
                    // Stops at the first failed condition because AND cannot recover once false.
                    // This also skips the parsing and casting of any conditions after it.
                    if (!isMatch)
                        break;
                }
            }

            // Reached with true when every condition matched or there were none. It is false only
            // when the loop broke early.
            return isMatch;
        }

        /// <summary>
        /// val1 is the condition value and val2 is the line's field. Both are upper-cased with the
        /// invariant culture before comparing, so matching ignores case. For example, the condition
        /// "door" with BeginsWith matches the field "Door 3".
        /// </summary>
        private bool StringCompare(VideoOS.Event.Server.WebService.Alarm.Operator op, string val1, string val2)
        {
            switch (op)
            {
                case VideoOS.Event.Server.WebService.Alarm.Operator.BeginsWith:
                    // Ordinal comparison after upper-casing keeps the result independent of the
                    // current culture.
                    return val2.ToUpperInvariant().StartsWith(val1.ToUpperInvariant(), StringComparison.Ordinal);
                case VideoOS.Event.Server.WebService.Alarm.Operator.Contains:
                    // string.Contains compares ordinally, so both sides are upper-cased first to
                    // ignore case.
                    return val2.ToUpperInvariant().Contains(val1.ToUpperInvariant());
                case VideoOS.Event.Server.WebService.Alarm.Operator.Equals:
                    return val2.ToUpperInvariant().Equals(val1.ToUpperInvariant());
                case VideoOS.Event.Server.WebService.Alarm.Operator.GreaterThan:
                    // Ordinal comparison of the field with the condition value. For example, the
                    // condition "B" with the field "Apple" compares "APPLE" with "B", which gives
                    // a negative result, so GreaterThan is false and LessThan is true.
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) > 0;
                case VideoOS.Event.Server.WebService.Alarm.Operator.LessThan:
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) < 0;
                case VideoOS.Event.Server.WebService.Alarm.Operator.NotEquals:
                    // NotEquals is the exact negation of Equals, so it also ignores case.
                    return !val2.ToUpperInvariant().Equals(val1.ToUpperInvariant());
                default:
                    throw new ArgumentException("Invalid string filter operator");
            }
        }

        /// <summary>
        /// val1 is the condition value and val2 is the line's field. Equality and ordering use the
        /// numbers directly, while BeginsWith and Contains compare their invariant-culture decimal
        /// text.
        /// </summary>
        private bool IntCompare(VideoOS.Event.Server.WebService.Alarm.Operator op, int val1, int val2)
        {
            switch (op)
            {
                case VideoOS.Event.Server.WebService.Alarm.Operator.BeginsWith:
                    // This is a textual prefix test on the digits. For example, the condition 12
                    // matches the fields 12, 123 and 1200 but not 312. A minus sign is part of the
                    // text, so the condition -1 matches -12.
                    return val2.ToString(CultureInfo.InvariantCulture).StartsWith(val1.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
                case VideoOS.Event.Server.WebService.Alarm.Operator.Contains:
                    // This is a substring test on the digits. For example, the condition 3 matches
                    // 123 and 30.
                    return val2.ToString(CultureInfo.InvariantCulture).Contains(val1.ToString(CultureInfo.InvariantCulture));
                case VideoOS.Event.Server.WebService.Alarm.Operator.Equals:
                    return val1 == val2;
                case VideoOS.Event.Server.WebService.Alarm.Operator.GreaterThan:
                    // The test is written from the condition's side. GreaterThan is true when the
                    // line's field is larger than the condition value: the condition 5 with the
                    // field 7 gives 5 < 7, which is true.
                    return val1 < val2;
                case VideoOS.Event.Server.WebService.Alarm.Operator.LessThan:
                    // This mirrors GreaterThan. LessThan is true when the line's field is smaller,
                    // so the condition 5 with the field 2 gives 5 > 2, which is true.
                    return val1 > val2;
                case VideoOS.Event.Server.WebService.Alarm.Operator.NotEquals:
                    return val1 != val2;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// val1 is the condition value and val2 is the line's timestamp. DateTime equality and
        /// ordering compare only ticks and ignore Kind, so the two values should be in the same
        /// time base.
        /// </summary>
        private bool DateTimeCompare(VideoOS.Event.Server.WebService.Alarm.Operator op, DateTime val1, DateTime val2)
        {
            switch (op)
            {
                case VideoOS.Event.Server.WebService.Alarm.Operator.Equals:
                    return val1.Equals(val2);
                // GreaterThan is true when the line's timestamp is later than the condition value,
                // and LessThan when it is earlier.
                case VideoOS.Event.Server.WebService.Alarm.Operator.GreaterThan:
                    return val1 < val2;
                case VideoOS.Event.Server.WebService.Alarm.Operator.LessThan:
                    return val1 > val2;
                case VideoOS.Event.Server.WebService.Alarm.Operator.NotEquals:
                    return !val1.Equals(val2);
                // BeginsWith and Contains have no meaning for timestamps and throw here.
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// val1 is the parsed condition value and val2 is the line's Guid field.
        /// </summary>
        private bool GuidCompare(VideoOS.Event.Server.WebService.Alarm.Operator op, Guid val1, Guid val2)
        {
            switch (op)
            {
                case VideoOS.Event.Server.WebService.Alarm.Operator.Equals:
                    return val1.Equals(val2);
                // GUIDs are compared only for equality. Every other operator, including NotEquals,
                // throws ArgumentException.
                default:
                    throw new ArgumentException();
            }
        }
    }
}
