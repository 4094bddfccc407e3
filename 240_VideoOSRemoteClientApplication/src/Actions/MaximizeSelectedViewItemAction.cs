using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "MaximizeSelectedViewItem" for the MeltaLio Smart Client.
    /// </summary>
    public class MaximizeSelectedViewItemAction : ActionBase
    {
        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id => new Guid("61DDAE8D-BA30-4d76-8AFA-ECCDFA85A690");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Method to maximize the selected view item.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("MaximizeSelectedViewItem");

        /// <summary>
        /// Gets the group.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.AddGroup("Views");
        
        /// <summary>
        /// Gets a value indicating whether the action is visible to the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Method to maximize the selected view item in Workroom.
        /// </summary>
        public void MaximizeSelectedViewItem()
        {
            // SelectedWorkroom is read again inside the if block, so the workroom passed on is the
            // one current at that moment.
            IWorkroomViewSelector viewSelector = SelectedWorkroom?.ViewSelector;
            if (viewSelector != null && viewSelector.SelectedViewItem != null)
            {
                // The request goes through view automation; when there is no selector or no
                // selected item, the call does nothing.
                ControllerManager.ViewAutomation.MaximizeViewItemRequest(SelectedWorkroom, viewSelector.SelectedViewItem);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
