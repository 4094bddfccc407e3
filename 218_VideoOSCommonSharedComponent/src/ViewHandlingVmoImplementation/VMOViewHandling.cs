using System;
using System.Collections.Generic;
using VideoOS.Common.SharedComponent.Vmo;
using VideoOS.Management.Client.ViewerClient;

namespace VideoOS.Common.SharedComponent.ViewHandlingVmoImplementation
{
    /// <summary>
    /// Thin entry point that wraps VMO tree objects in the shared interfaces so the common
    /// ViewHandling logic can work on the server configuration.
    /// </summary>
    public static class VMOViewHandling
    {
        /// <summary>
        /// Get the contents of a view group in xml format
        /// </summary>
        public static string GetViewGroupData(ViewGroup serverViewGroup)
        {
            // An empty list is passed, so no object ids are singled out for update.
            return GetViewGroupData(serverViewGroup, new List<Guid>());
        }
        /// <summary>
        /// Get the contents of a view group in xml format
        /// </summary>
        public static string GetViewGroupData(ViewGroup serverViewGroup, List<Guid> idOnObjectsToUpdate)
        {
            return ViewHandling.GetViewGroupData(new VmoIViewGroup(serverViewGroup), idOnObjectsToUpdate);
        }

        /// <summary>
        /// Set the contents in a view group from an xml format (only a single view is updated)
        /// </summary>
        public static ViewHandling.SetViewGroupDataResultType SetViewGroupData(Guid viewGroupId, ViewGroupData newViewGroupdata, SmartClient smartClient)
        {
            // Only the top-level view groups of the given smart client are searched for the view
            // group id.
            return ViewHandling.SetViewGroupData(viewGroupId, newViewGroupdata, new VmoIViewGroups(smartClient.ViewGroups));
        }
    }
}
