using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "GetSelectedViewFullName" for the MeltaLio Smart Client.
    /// </summary>
    public class GetSelectedViewFullNameAction : ActionBase
    {
        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id => new Guid("06FA9E15-6A7E-433A-841F-DD289E7554B1");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the group of the action
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Method to get the full name of the selected view.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetSelectedViewFullName");

        /// <summary>
        /// Gets a value indicating whether the action should be visible through the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Returns the full name of the selected view.
        /// </summary>
        /// <returns>The full name of the selected view.</returns>
        public string GetSelectedViewFullName()
        {
            // Before the client is ready, or outside the views tab, null is returned so scripts
            // get no name instead of an exception.
            if (!IsReady)
            {
                return null;
            }

            if (!(SelectedWorkroom is ViewsTabWorkroom))
            {
                return null;
            }

            // The result is null when no view is selected; the name is the full display name
            // rather than the view's short name.
            return SelectedWorkroom.ViewSelector.SelectedView?.FullDisplayName;
        }
        
        /// <summary>
        /// Gets a value indicating whether the action is included in export or not.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
