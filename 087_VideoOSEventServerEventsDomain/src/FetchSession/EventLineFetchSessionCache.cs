/*
 * Specializes the generic line fetch cache for event lines by supplying its ordering and filtering
 * hooks. The constructor fixes a single sort key from the filter's first order, defaulting to
 * ascending timestamp. OrderItems sorts by that key and breaks ties by LocalId, so lines with
 * equal keys always come out in a repeatable order. MatchFilter combines every condition of a
 * filter with AND against one line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.FetchSession;
using VideoOS.EventServer.Events.Domain.Communication;

namespace VideoOS.EventServer.Events.Domain.FetchSession
{
    public class EventLineFetchSessionCache : LineFetchSessionCache<EventLine, EventFilter>
    {
        /// <summary>
        /// Set once in the constructor and never changed, so every ordering call on this instance
        /// uses the same key and direction.
        /// </summary>
        private readonly OrderBy _orderBy;

        public EventLineFetchSessionCache(EventFilter filter) : base(filter)
        {
            // A null filter, null Orders or an empty array all fall back to ascending timestamp;
            // with two orders such as [Name Desc, Timestamp Asc] only Name Desc is kept and the
            // rest are ignored.
            if (filter != null && filter.Orders != null && filter.Orders.Length > 0)
                _orderBy = filter.Orders[0];
            else
                _orderBy = new OrderBy { Target = Target.EventTimestamp, Order = Order.Asc };
        }

        /// <summary>
        /// Each branch sorts by one EventLine field, descending for any Order other than Asc, then
        /// by ascending LocalId as a tie-breaker. For example, two lines both named "A" with
        /// LocalId 7 and 3 come out as 3 then 7 in either direction. The result stays an
        /// IOrderedEnumerable, so further ThenBy keys can still be added.
        /// </summary>
        protected override IOrderedEnumerable<FetchCacheData<EventLine>> OrderItems(IEnumerable<FetchCacheData<EventLine>> items)
        {
            switch (_orderBy.Target)
            {
                case Target.EventName:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.Name).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.Name).ThenBy(item => item.Line.LocalId);
                case Target.EventTimestamp:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.Timestamp).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.Timestamp).ThenBy(item => item.Line.LocalId);
                case Target.EventTag:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.CustomTag).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.CustomTag).ThenBy(item => item.Line.LocalId);
                case Target.EventID:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.Id).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.Id).ThenBy(item => item.Line.LocalId);
                case Target.EventLocalID:
                    // LocalId is itself the sort key here, so no tie-breaker is added and the
                    // direction applies to LocalId directly.
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.LocalId) : items.OrderBy(item => item.Line.LocalId);
                case Target.EventMessage:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.Message).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.Message).ThenBy(item => item.Line.LocalId);
                case Target.EventSourceID:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.SourceId).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.SourceId).ThenBy(item => item.Line.LocalId);
                case Target.EventObjectValue:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.ObjectValue).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.ObjectValue).ThenBy(item => item.Line.LocalId);
                case Target.EventObjectData:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.ObjectData).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.ObjectData).ThenBy(item => item.Line.LocalId);
                case Target.EventRuleType:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.RuleType).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.RuleType).ThenBy(item => item.Line.LocalId);
                case Target.EventSourceName:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.SourceName).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.SourceName).ThenBy(item => item.Line.LocalId);
                case Target.EventType:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.Type).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.Type).ThenBy(item => item.Line.LocalId);
                case Target.EventVendorName:
                    return _orderBy.Order != Order.Asc ? items.OrderByDescending(item => item.Line.VendorName).ThenBy(item => item.Line.LocalId) : items.OrderBy(item => item.Line.VendorName).ThenBy(item => item.Line.LocalId);
                // Construction accepts any target, so an unsupported one only fails here, when
                // items are first ordered.
                default:
                    throw new ArgumentException("Unknown target");
            }
        }

        /// <summary>
        /// Starts from true and ANDs in each condition's result, using the filter passed in. Null
        /// or empty Conditions match every line. A condition whose Target has no case leaves match
        /// unchanged and is in effect ignored.
        /// </summary>
        protected override bool MatchFilter(EventFilter filter, EventLine item)
        {
            var match = true;
            if (filter.Conditions != null)
                foreach (var condition in filter.Conditions)
                {
                    switch (condition.Target)
                    {
                        case Target.EventTag:
                            // A null condition value or a null tag fails the condition. The array
                            // comparison is tried first; the direct string comparison runs only
                            // when it returns false, and then casts Value to string, which throws
                            // if Value is some other non-null type.
                            match &= condition.Value != null && item.CustomTag != null &&
                                     (FilterArray.StringArrayCompare(condition.Operator, condition.Value, item.CustomTag) ||
                                      FilterArray.StringCompare(condition.Operator, (string)condition.Value, item.CustomTag));
                            break;
                        case Target.EventID:
                            // Id is a Guid and cannot be null, so only Value is checked; the
                            // fallback parses Value's text with Guid.Parse, which throws
                            // FormatException when the text is not a Guid.
                            match &= condition.Value != null &&
                                     (FilterArray.GuidArrayCompare(condition.Operator, condition.Value, item.Id) ||
                                      FilterArray.GuidCompare(condition.Operator, Guid.Parse(condition.Value.ToString()), item.Id));
                            break;
                        case Target.EventLocalID:
                            // The fallback needs Value to be a string and parses it with the
                            // invariant culture, so "42" is compared against LocalId as 42; text
                            // that is not a plain integer throws.
                            match &= condition.Value != null &&
                                     (FilterArray.IntArrayCompare(condition.Operator, condition.Value, item.LocalId) ||
                                      FilterArray.IntCompare(condition.Operator, Int32.Parse((string)condition.Value, CultureInfo.InvariantCulture), item.LocalId));
                            break;
                        case Target.EventMessage:
                            match &= condition.Value != null && item.Message != null &&
                                     (FilterArray.StringArrayCompare(condition.Operator, condition.Value, item.Message) ||
                                      FilterArray.StringCompare(condition.Operator, (string)condition.Value, item.Message));
                            break;
                        case Target.EventName:
                            match &= condition.Value != null && item.Name != null &&
                                     (FilterArray.StringArrayCompare(condition.Operator, condition.Value, item.Name) ||
                                      FilterArray.StringCompare(condition.Operator, (string)condition.Value, item.Name));
                            break;
                        case Target.EventSourceID:
                            // Same pattern as the EventID case, applied to SourceId, with the same
                            // Guid.Parse fallback.
                            match &= condition.Value != null && (FilterArray.GuidArrayCompare(condition.Operator, condition.Value, item.SourceId) ||
                                                                 FilterArray.GuidCompare(condition.Operator,
                                                                     Guid.Parse(condition.Value.ToString()), item.SourceId));
                            break;
                        case Target.EventObjectValue:
                            match &= condition.Value != null && item.ObjectValue != null &&
                                     (FilterArray.StringArrayCompare(condition.Operator, condition.Value, item.ObjectValue) ||
                                      FilterArray.StringCompare(condition.Operator, (string)condition.Value, item.ObjectValue));
                            break;
                        case Target.EventObjectData:
                            match &= condition.Value != null && item.ObjectData != null &&
                                     (FilterArray.StringArrayCompare(condition.Operator, condition.Value, item.ObjectData) ||
                                      FilterArray.StringCompare(condition.Operator, (string)condition.Value, item.ObjectData));
                            break;
                        case Target.EventRuleType:
                            match &= condition.Value != null && item.RuleType != null &&
                                     (FilterArray.StringArrayCompare(condition.Operator, condition.Value, item.RuleType) ||
                                      FilterArray.StringCompare(condition.Operator, (string)condition.Value, item.RuleType));
                            break;
                        case Target.EventSourceName:
                            match &= condition.Value != null && item.SourceName != null &&
                                     (FilterArray.StringArrayCompare(condition.Operator, condition.Value, item.SourceName) ||
                                      FilterArray.StringCompare(condition.Operator, (string)condition.Value, item.SourceName));
                            break;
                        case Target.EventTimestamp:
                            // The fallback unboxes Value as a DateTime, so a timestamp given as
                            // text is not parsed here and the cast throws instead.
                            match &= condition.Value != null && (FilterArray.DateTimeArrayCompare(condition.Operator,
                                condition.Value, item.Timestamp) || FilterArray.DateTimeCompare(condition.Operator,
                                (DateTime)condition.Value, item.Timestamp));
                            break;
                        case Target.EventType:
                            match &= condition.Value != null && item.Type != null &&
                                     (FilterArray.StringArrayCompare(condition.Operator, condition.Value, item.Type) ||
                                      FilterArray.StringCompare(condition.Operator, (string)condition.Value, item.Type));
                            break;
                        case Target.EventVendorName:
                            match &= condition.Value != null && item.VendorName != null &&
                                     (FilterArray.StringArrayCompare(condition.Operator, condition.Value, item.VendorName) ||
                                      FilterArray.StringCompare(condition.Operator, (string)condition.Value, item.VendorName));
                            break;
                    }

                    // Stops at the first failed condition, so later conditions are not evaluated
                    // and their parse or cast exceptions cannot occur for this line.
                    if (!match)
                        break;
                }

            return match;
        }
    }
}
