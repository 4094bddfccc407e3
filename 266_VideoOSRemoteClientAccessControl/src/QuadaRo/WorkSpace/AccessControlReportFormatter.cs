/*
 * Builds the text pieces of an access control report summary: a time period, an event type part, a
 * units part and a system part. Each part method returns either a localized "all" string, a joined
 * or filter-formatted list, or null for the system part. GetFooterString takes those results and
 * compares them against the same "all" strings to decide whether to print the part itself or a
 * generic "multiple" label. Callers therefore feed the outputs of the other methods into
 * GetFooterString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.EventsTab;
using VideoOS.RemoteClient.AccessControl.Resources;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace
{
    internal static class AccessControlReportFormatter
    {
        internal static string GetFormattedPeriodString(ITimeZoneManager timeZoneManager, DateTime searchFrom, DateTime searchTo)
        {
            // Both bounds are exclusive, so DateTime.MinValue or DateTime.MaxValue mark an open
            // end and yield an empty start or end text.
            string start = searchFrom > DateTime.MinValue && searchFrom < DateTime.MaxValue
                ? timeZoneManager.ConvertAndFormat("G", searchFrom)
                : string.Empty;

            string to = searchTo > DateTime.MinValue && searchTo < DateTime.MaxValue
                ? timeZoneManager.ConvertAndFormat("G", searchTo)
                : string.Empty;

            // start and to fill the first and second placeholders of the localized interval
            // format; either may be empty.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.CUSTOM_TIME_INTERVAL_FORMAT, start, to);
        }

        internal static string GetFormattedEventTypeString(IEnumerable<Category> categories, IEnumerable<Guid> elemtIds, bool allEvents)
        {
            // Both operands are always evaluated because '&' does not short-circuit, so elemtIds
            // is enumerated even when allEvents is false.
            if (elemtIds.Count() == 0 & allEvents)
            {
                return Strings.ALL_EVENTS;
            }

            // Categories take precedence over element ids; e.g. no ids with allEvents false and no
            // categories ends in FormatFilterText over an empty sequence.
            if (categories.Count() > 0)
            {
                return string.Join(", ", categories.Select(c => c.Name));
            }

            return SearchFilterTextHelper.FormatFilterText(elemtIds);
        }

        internal static string GetFormattedUnitsString(IEnumerable<AccessControlUnit> doors, IEnumerable<AccessControlOperationableInstance> elements, bool allDoors)
        {
            // Only elements decide the "all doors" result; doors passed alongside an empty
            // elements list with allDoors true are ignored.
            if (elements.Count() == 0 & allDoors)
            {
                return Strings.ALL_DOORS;
            }
            // Doors come first, then elements, both treated as AccessControlElement for the filter
            // text.
            var list = new List<AccessControlElement>();
            list.AddRange(doors);
            list.AddRange(elements);
            return SearchFilterTextHelper.FormatFilterText(list);
        }

        internal static string GetFormattedSystemString(IEnumerable<VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager> systems, bool allSystems)
        {
            // With zero or one system nothing is shown, so the footer later omits the system part.
            if (systems.Count() > 1)
            {
                if (allSystems)
                {
                    return Strings.ALL_SYSTEMS;
                }
                return SearchFilterTextHelper.FormatFilterText(systems);
            }
            return null;
        }

        /// <summary>
        /// Every part after the period is prefixed with four spaces, in the fixed order event type,
        /// units, search text, system.
        /// </summary>
        internal static string GetFooterString(string periodStr, string eventTypeStr, bool multipleEventTypes, string accessUnitsStr, bool multipleUnits, string systemStr, bool multipleSystems, string searchText)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append(periodStr);
            // A generic "multiple" label replaces the event type text only when several types are
            // selected and the text is not the "all events" string.
            if (!Strings.ALL_EVENTS.Equals(eventTypeStr) & multipleEventTypes)
            {
                stringBuilder.Append("    ");
                stringBuilder.Append(Strings.EXPORT_MULTIPLE_EVENTS);
            }
            else
            {
                stringBuilder.Append("    ");
                stringBuilder.Append(eventTypeStr);
            }
            if (!Strings.ALL_DOORS.Equals(accessUnitsStr) & multipleUnits)
            {
                stringBuilder.Append("    ");
                stringBuilder.Append(Strings.EXPORT_MULTIPLE_UNITS);
            }
            else
            {
                stringBuilder.Append("    ");
                stringBuilder.Append(accessUnitsStr);
            }
            // Search text is added only when non-empty and always comes before the system part.
            if (!string.IsNullOrEmpty(searchText))
            {
                stringBuilder.Append("    ");
                stringBuilder.Append(searchText);
            }
            // A null systemStr, as returned for zero or one system, leaves the system part out
            // entirely.
            if(systemStr != null)
            {
                if (!Strings.ALL_SYSTEMS.Equals(systemStr) & multipleSystems)
                {
                    stringBuilder.Append("    ");
                    stringBuilder.Append(Strings.EXPORT_MULTIPLE_SYSTEMS);
                }
                else
                {
                    stringBuilder.Append("    ");
                    stringBuilder.Append(systemStr);
                }
            }
            
            return stringBuilder.ToString();
        }
    }
}
