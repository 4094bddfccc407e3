using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "GetSelectedGroupId" for the MeltaLio Smart Client.
    /// </summary>
    public class GetSelectedGroupIdAction : ActionBase
    {
        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id => new Guid("DD9C26B0-F896-4caa-8D44-8BEB5893A351");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the group of the action..
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Method to get the identifier of the selected view's group.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetSelectedGroupId");

        /// <summary>
        /// Returns the unique id for the currently selected view's group.
        /// </summary>
        /// <returns>The unique id for the currently selected view's group.</returns>
        public string GetSelectedGroupId()
        {
            // Each unmet precondition returns null rather than throwing, so a caller cannot tell
            // which one failed.
            if (!IsReady)
            {
                return null;
            }

            if (!(SelectedWorkroom is ViewsTabWorkroom))
            {
                return null;
            }

            // Only the views tab workroom has a view selector to read, which is why the type is
            // checked first.
            Data.Configuration.View view = SelectedWorkroom.ViewSelector.SelectedView;
            if (view == null)
            {
                return null;
            }

            // A view with no parent group gives null, the same result as having no view selected.
            var viewGroup = view.Parent;
            if (viewGroup == null)
            {
                return null;
            }

            // The GUID is returned as text in the default format with hyphens.
            return viewGroup.Id.ToString();
        }
        
        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
