using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "GetSelectedViewId" for the MeltaLio Smart Client.
    /// </summary>
    public class GetSelectedViewIdAction : ActionBase
    {
        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id => new Guid("A3FC2CCD-6BB4-4d43-AFAF-7B7D455662B5");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the group of the action.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Method to get the identifier of the selected view.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetSelectedViewId");

        /// <summary>
        /// Gets a value indicating whether the action is visible to the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Returns the unique id for the currently selected view.
        /// </summary>
        /// <returns>The unique id for the currently selected view.</returns>
        public string GetSelectedViewId()
        {
            // Unlike the index lookups, these checks return null and never throw.
            if (!IsReady)
            {
                return null;
            }

            if (!(SelectedWorkroom is ViewsTabWorkroom))
            {
                return null;
            }

            // Only the views tab workroom exposes the view selector this reads.
            var view = SelectedWorkroom.ViewSelector.SelectedView;
            if (view == null)
            {
                return null;
            }

            // The GUID is returned as text in the default format with hyphens.
            return view.Id.ToString();
        }
        
        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
