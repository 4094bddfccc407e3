/*
 * Finds a plugin's event type or event group by ID by searching its tree of item nodes
 * depth-first. LookupEventType and LookupEventGroup walk the plugin's top-level nodes in order and
 * hand each one to their recursive helper. At each node the helper asks the node's ItemManager for
 * its known event types or groups in the current UI culture, and only then descends into the child
 * nodes. The first match wins, so a shallower or earlier sibling shadows a duplicate ID further
 * on. Both lookups return null when nothing matches.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Utility class to locate legacy DRARIVEL events and event groups in the item nodes of a plugin.
    /// </summary>
    internal static class DRARIVELEventLookupHelper
    {
        /// <summary>
        /// Returns null for a null plugin, a null node collection or an unmatched ID.
        /// </summary>
        internal static EventType LookupEventType(Guid eventTypeId, PluginDefinition pluginDefinition)
        {
            if (pluginDefinition != null && pluginDefinition.ItemNodes != null)
            {
                // ItemNodes is null-checked here, as in LookupEventGroup, so a plugin with a
                // null node collection returns null.
                foreach (ItemNode node in pluginDefinition.ItemNodes)
                {
                    // A null result means this top-level subtree had no match, so the search moves
                    // on to the next sibling.
                    EventType eventType = LookupEventTypeRecursive(eventTypeId, pluginDefinition, node);
                    if (eventType != null)
                        return eventType;
                }
            }
            return null;
        }

        private static EventType LookupEventTypeRecursive(Guid eventTypeId, PluginDefinition pluginDefinition, ItemNode itemNode)
        {
            if (pluginDefinition != null && itemNode != null)
            {
                // The list is localized with CurrentUICulture, so the returned EventType's text
                // follows the UI language.
                Collection<EventType> events = itemNode.ItemManager.GetKnownEventTypes(CultureInfo.CurrentUICulture);
                if (events != null)
                {
                    // Matching is done only by ID, so the first event type in the node's list with
                    // that ID is returned.
                    EventType eventType = events.FirstOrDefault(e => e.ID.Equals(eventTypeId));
                    if (eventType != null)
                        return eventType;

                }
                if (itemNode.ItemNodes != null)
                {
                    foreach (var childNode in itemNode.ItemNodes)
                    {
                        // A node's children are searched only when the node itself has no match,
                        // which makes the search pre-order depth-first.
                        EventType eventType = LookupEventTypeRecursive(eventTypeId, pluginDefinition, childNode);
                        if (eventType != null)
                            return eventType;
                    }
                }
            }
            return null;
        }

        internal static EventGroup LookupEventGroup(Guid eventGroupId, PluginDefinition pluginDefinition)
        {
            if (pluginDefinition != null && pluginDefinition.ItemNodes != null)
            {
                foreach (ItemNode node in pluginDefinition.ItemNodes)
                {
                    // Same walk as LookupEventType, but over each node's known event groups.
                    EventGroup eventGroup = LookupEventGroupsRecursive(eventGroupId, pluginDefinition, node);
                    if (eventGroup != null)
                        return eventGroup;
                }
            }
            return null;
        }

        private static EventGroup LookupEventGroupsRecursive(Guid eventGroupId, PluginDefinition pluginDefinition, ItemNode itemNode)
        {
            if (pluginDefinition != null && itemNode != null)
            {
                // The groups come from the same ItemManager that supplies event types and use the
                // same culture.
                Collection<EventGroup> events = itemNode.ItemManager.GetKnownEventGroups(CultureInfo.CurrentUICulture);
                if (events != null)
                {
                    EventGroup eventGroup = events.FirstOrDefault(e => e.ID.Equals(eventGroupId));
                    if (eventGroup != null)
                        return eventGroup;

                }
                if (itemNode.ItemNodes != null)
                {
                    foreach (var childNode in itemNode.ItemNodes)
                    {
                        EventGroup eventGroup = LookupEventGroupsRecursive(eventGroupId, pluginDefinition, childNode);
                        if (eventGroup != null)
                            return eventGroup;
                    }
                }
            }
            return null;
        }
    }
}
