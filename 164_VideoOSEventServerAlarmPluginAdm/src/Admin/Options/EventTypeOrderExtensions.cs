/*
 * Orders event groups and event types for display. Groups whose ids appear in the fixed list come
 * first, in that list's order, and the remaining groups follow sorted by name with a numeric-aware
 * comparer. Event types are sorted by message with the same comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform.Util;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    internal static class EventTypeOrderExtensions
    {
        /// <summary>
        /// Wraps Sort.NumericStringCompare as an IComparer so it can be passed to OrderBy.
        /// </summary>
        private static readonly IComparer<string> _naturalSortComparer =
            Comparer<string>.Create((a, b) => Sort.NumericStringCompare(a, b));

        /// <summary>
        /// The position in this array decides the position of the group at the top of the list.
        /// </summary>
        private static readonly Guid[] _preOrderedGroups =
        {
            Constants.DefaultRetentionGroupId,
            Constants.SystemEventsGroup,
            Constants.DeviceEventsGroup,
            Constants.HardwareEventsGroup,
            Constants.RecordingServerEventsGroup,
            Constants.SystemMonitorEventsGroup,
            Constants.ExternalEventsGroup,
            Constants.AnalyticsEventsGroup,
            Constants.AccessControlEventGroup,
            Constants.TransactEventsGroup,
            Constants.LprEventsGroup
        };

        public static IEnumerable<EventTypeGroup> PredefinedSortOrder(this IEnumerable<EventTypeGroup> eventGroups)
        {
            var groupList = new List<EventTypeGroup>();

            // Add pre-ordered event groups at the top of the list.
            groupList.AddRange(_preOrderedGroups.Select(p => eventGroups.FirstOrDefault(g => g.ID == p)).Where(g => g != null));

            // Add all other groups sorted by name.
            groupList.AddRange(eventGroups.Where(g => !_preOrderedGroups.Contains(g.ID)).OrderBy(g => g.Name, _naturalSortComparer));

            return groupList;
        }

        public static IEnumerable<EventType> NaturalSortOrder(this IEnumerable<EventType> eventTypes)
        {
            return eventTypes.OrderBy(et => et.Message, _naturalSortComparer);
        }
    }
}
