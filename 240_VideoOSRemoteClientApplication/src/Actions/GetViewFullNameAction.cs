using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "GetViewFullName" for the MeltaLio Smart Client.
    /// </summary>
    public class GetViewFullNameAction : ActionBase
    {
        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id => new Guid("B24565B2-39A8-4dd8-940F-B1E3F00E0CA7");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the group of the action.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Method to get the full name of a view by its index.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetViewFullName");
        
        /// <summary>
        /// Gets a value indicating whether the action is visible to the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Returns the full name of the view specified by the index, ranging from 0 to GroupCount for the group, and the ranging in that groups for the number of views in that group.
        /// </summary>
        public string GetViewFullName(int index)
        {
            // Indexes refer to the flat sorted list across all groups, the same list GetViewId and
            // GetViewIndex use, so the three stay consistent.
            var allViews = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViewsSorted();

            // An out-of-range index, including a negative one, returns null rather than throwing.
            if (index < 0 || index >= allViews.Count)
                return null;

            // An entry that is not a View also yields null.
            View view = allViews[index] as View;
            if (view == null)
                return null;

            return view.FullDisplayName;
        }

        /// <summary>
        /// Gets a value indicating whether the action should be included in export or not.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
