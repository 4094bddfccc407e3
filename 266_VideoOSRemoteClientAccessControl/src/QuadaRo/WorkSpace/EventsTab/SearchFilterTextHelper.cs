/*
 * Builds the display text of a search filter. Guids are first resolved to elements through the
 * access control manager singleton; elements and system managers are then joined by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.EventsTab
{
    /// <summary>
    /// The text of a search filter: the names of what it holds, joined by commas.
    /// </summary>
    internal static class SearchFilterTextHelper
    {
        public static string FormatFilterText(IEnumerable<Guid> accessControlElementIds)
        {
            // Ids that the manager cannot resolve are dropped, not shown. Three ids with one
            // unknown give two names. The lookups run lazily, when string.Join enumerates the
            // sequence.
            return FormatFilterText(accessControlElementIds.Select(id => AccessControlManagerCore.Instance.GetAccessControlElement(id)).Where(element => element != null));
        }

        public static string FormatFilterText(IEnumerable<AccessControlElement> accessControlElements)
        {
            // An empty sequence gives an empty string, and string.Join writes a null Name as empty
            // text.
            return string.Join(", ", accessControlElements.Select(element => element.Name));
        }

        public static string FormatFilterText(IEnumerable<AccessControlSystemManager> accessControlSystemManagers)
        {
            return string.Join(", ", accessControlSystemManagers.Select(system => system.Name));
        }
    }
}
