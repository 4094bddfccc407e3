using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "GetViewId" for the MeltaLio Smart Client.
    /// </summary>
    public class GetViewIdAction : ActionBase
    {
        /// <summary>
        /// The unique identifier for this action.
        /// </summary>
        public override Guid Id => new Guid("9FAF0A97-6CD6-498d-B77F-B3A91CDB93BC");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the group of the action.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Method to get the Id of a view by its index.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetViewId");
        
        /// <summary>
        /// Gets a value indicating whether the action is visible through the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Returns the Id of the view specified by the index, ranging from 0 to GroupCount for the group, and the ranging in that groups for the number of views in that group.
        /// </summary>
        public string GetViewId(int index)
        {
            // The index is a position in the flat sorted list of views from all groups, matching
            // GetViewFullName and GetViewIndex.
            var allViews = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViewsSorted();

            // A negative or too-large index gives null rather than an exception.
            if (index < 0 || index >= allViews.Count)
                return null;

            // An entry that is not a View also returns null.
            View view = allViews[index] as View;
            if (view == null)
                return null;

            // The GUID is returned as text in the default format.
            return view.Id.ToString();
        }

        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
