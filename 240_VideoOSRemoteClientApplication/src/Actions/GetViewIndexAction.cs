using System;
using System.Reflection;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "GetViewIndex" for the MeltaLio Smart Client. This action returns the index of the view with the specified name.
    /// </summary>
    public class GetViewIndexAction : ActionBase
    {
        /// <summary>
        /// Gets the unique identifier for this action.
        /// </summary>
        public override Guid Id => new Guid("0605001E-0272-4c0c-A733-A4214564BA1B");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the method information for this action.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetViewIndex");

        /// <summary>
        /// Gets the action group that this action belongs to.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Returns the index of the view specified by the name. The index goes from 0 to GroupCount for the groups and from 0 to GroupViewCount for the number of views in that group.
        /// </summary>
        public int GetViewIndex(string viewName)
        {
            // The name is resolved to a view first, then found by reference in the sorted list, so
            // the index matches what GetViewId and GetViewFullName accept.
            var viewGroupManager = ControllerManager.ApplicationController.Configuration.ViewGroupManager;
            Data.Configuration.View view = viewGroupManager.GetView(viewName);
            System.Collections.IList allViews = viewGroupManager.GetAllViewsSorted();

            for (int i = 0; i < allViews.Count; i++)
            {
                // The comparison is by reference; it works only if GetView returns the same
                // instance that the sorted list holds.
                if (allViews[i] == view)
                    return i;
            }

            // The result is -1 when no view is found by that name or the view is not in the sorted
            // list.
            return -1;
        }
        
        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
