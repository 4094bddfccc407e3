/*
 * Holds the event-specific rules that the base cache's overridable hooks use: which cached event
 * counts as newest, how a set of events is sorted, and whether an event passes a filter.
 * MatchFilter walks the filter's conditions in order and sends each, by its target, to a typed
 * helper that compares the condition's value with the matching event property. The helpers share
 * one convention: the first argument is the condition value and the second is the event's own
 * value, so GreaterThan means the event's value is greater than the condition's. These overrides
 * keep no state of their own and only read the events passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Proxy.Alarm;
using Condition = VideoOS.Platform.Proxy.Alarm.Condition;
using Operator = VideoOS.Platform.Proxy.Alarm.Operator;
using Target = VideoOS.Platform.Proxy.Alarm.Target;
using System.Threading;
using VideoOS.Platform.Live;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Extends ObservableItemCache with event-specific filtering and sorting logic.
    /// </summary>
    public class ObservableEventCache : ObservableItemCache<ObservableEvent, VideoOS.Platform.Proxy.Alarm.EventFilter>
    {
        /// <summary>
        /// Initializes a new instance of the ObservableEventCache class.
        /// </summary>
        /// <param name="syncContext">The thread-safe synchronization context for UI marshalling.</param>
        public ObservableEventCache(SynchronizationContext syncContext) : base(syncContext) { }

        /// <summary>
        /// Sorts by the event line's timestamp and takes the last element, so the newest event
        /// wins. Because OrderBy is stable, a tie goes to the event that appears last in the input,
        /// and an empty sequence gives default(ObservableEvent).
        /// </summary>
        protected override ObservableEvent GetLatestItem(IEnumerable<ObservableEvent> totalItems)
        {
            return totalItems.OrderBy(a => a.EventLine.Timestamp).LastOrDefault();
        }

        /// <summary>
        /// Sorts a collection of events based on a specified OrderBy configuration.
        /// </summary>
        /// <param name="items">The collection of events to sort.</param>
        /// <param name="orderBy">Defines which target and direction the collection should be sorted by.</param>
        protected override IOrderedEnumerable<ObservableEvent> OrderItems(IEnumerable<ObservableEvent> items, VideoOS.Platform.Proxy.Alarm.OrderBy orderBy)
        {
            // Only Timestamp and Name are sortable; any other target reaches the throw below.
            switch (orderBy.Target)
            {
                case Target.Timestamp:
                    // LocalId breaks ties and stays ascending in both directions. For example, two
                    // events with the same time and LocalIds 7 and 3 come out 3 then 7, whether
                    // time is ascending or descending.
                    return orderBy.Order == Order.Ascending ? items.OrderBy(item => item.Time).ThenBy(item => item.LocalId) : items.OrderByDescending(item => item.Time).ThenBy(item => item.LocalId);
                case Target.Name:
                    return orderBy.Order == Order.Ascending ? items.OrderBy(item => item.Name).ThenBy(item => item.LocalId) : items.OrderByDescending(item => item.Name).ThenBy(item => item.LocalId);
            }

            throw new ArgumentException("OrderItems");
        }

        /// <summary>
        /// Checks if a single event item matches all conditions of a given filter.
        /// </summary>
        /// <param name="filter">The filter defining the conditions to check against.</param>
        /// <param name="item">The event item to evaluate.</param>
        /// <returns>True if the item matches all conditions in the filter; otherwise false.</returns>
        public override bool MatchFilter(AlarmFilter filter, ObservableEvent item)
        {
            // Starts true, so a filter with no conditions matches every event; each condition can
            // only clear it.
            bool match = true;
            foreach (Condition condition in filter.Conditions)
            {
                // Each case needs a non-null condition value and, for string properties, a
                // non-null event value; a null on either side fails the condition instead of
                // throwing. The value is cast to the type the target expects, so a value boxed as
                // another type throws InvalidCastException.
                switch (condition.Target)
                {
                    case Target.CustomTag:
                        match &= condition.Value != null && item.CustomTag != null && StringCompare(condition.Operator, (string)condition.Value, item.CustomTag);
                        break;
                    case Target.EventId:
                        // The GUID arrives as text and is parsed here; malformed text makes
                        // Guid.Parse throw FormatException out of MatchFilter.
                        match &= condition.Value != null && GuidCompare(condition.Operator, Guid.Parse((string)condition.Value), item.ID);
                        break;
                    case Target.Id:
                        match &= condition.Value != null && IntCompare(condition.Operator, (int)condition.Value, item.LocalId);
                        break;
                    case Target.Message:
                        match &= condition.Value != null && item.Message != null && StringCompare(condition.Operator, (string)condition.Value, item.Message);
                        break;
                    case Target.Name:
                        match &= condition.Value != null && item.Name != null && StringCompare(condition.Operator, (string)condition.Value, item.Name);
                        break;
                    case Target.ObjectId:
                        match &= condition.Value != null && GuidCompare(condition.Operator, Guid.Parse((string)condition.Value), item.ObjectId);
                        break;
                    case Target.ObjectValue:
                        match &= condition.Value != null && item.ObjectValue != null && StringCompare(condition.Operator, (string)condition.Value, item.ObjectValue);
                        break;
                    case Target.RuleType:
                        match &= condition.Value != null && item.RuleType1 != null && StringCompare(condition.Operator, (string)condition.Value, item.RuleType1);
                        break;
                    case Target.Source:
                        match &= condition.Value != null && item.Source != null && StringCompare(condition.Operator, (string)condition.Value, item.Source);
                        break;
                    case Target.Timestamp:
                        match &= condition.Value != null && DateTimeCompare(condition.Operator, (DateTime)condition.Value, item.Time);
                        break;
                    case Target.Type:
                        match &= condition.Value != null && item.Type != null && StringCompare(condition.Operator, (string)condition.Value, item.Type);
                        break;
                    case Target.VendorName:
                        match &= condition.Value != null && item.Vendor != null && StringCompare(condition.Operator, (string)condition.Value, item.Vendor);
                        break;
                    // A target this method does not handle makes the event fail the whole filter.
                    default:
                        match = false;
                        break;
                }

                // Stops at the first failing condition, so later conditions are never evaluated
                // and their casts and parses cannot throw.
                if (!match)
                {
                    break;
                }
            }

            return match;
        }

        /// <summary>
        /// Upper-cases both sides with the invariant culture, so every operator ignores case. For
        /// example, condition "cam" with BeginsWith matches Source "Camera 1", because "CAMERA 1"
        /// starts with "CAM". Operators outside this set throw, whereas the other helpers return
        /// false.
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
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) > 0;
                case Operator.LessThan:
                    return string.Compare(val2.ToUpperInvariant(), val1.ToUpperInvariant(), StringComparison.Ordinal) < 0;
                case Operator.NotEquals:
                    return !val2.ToUpperInvariant().Equals(val1.ToUpperInvariant());
                default:
                    throw new ArgumentException("Invalid string filter operator");
            }
        }

        /// <summary>
        /// BeginsWith and Contains work on the decimal text: condition 12 with BeginsWith matches
        /// LocalId 123, and with Contains it matches 4125. GreaterThan is true when LocalId exceeds
        /// the condition value. Unhandled operators return false.
        /// </summary>
        private static bool IntCompare(Operator op, int val1, int val2)
        {
            switch (op)
            {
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
            }

            return false;
        }

        /// <summary>
        /// GreaterThan means the event time is later than the condition time. BeginsWith, Contains
        /// and any other unlisted operator give false.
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
                    return !val1.Equals(val2);
            }

            return false;
        }

        /// <summary>
        /// Only Equals can succeed; every other operator, NotEquals included, yields false.
        /// </summary>
        private static bool GuidCompare(Operator op, Guid val1, Guid val2)
        {
            return op == Operator.Equals && val1.Equals(val2);
        }
    }
}
