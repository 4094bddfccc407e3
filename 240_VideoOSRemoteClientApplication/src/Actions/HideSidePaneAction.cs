using System;
using System.Linq;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "HideSidePane" for the MeltaLio Smart Client.
    /// </summary>
    public class HideSidePaneAction : ActionBase
    {
        /// <summary>
        /// Gets the unique identifier for this action.
        /// </summary>
        public override Guid Id => new Guid("480E90B4-DC98-4a8f-A1A2-E32780143EA9");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the action group of the action.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        /// <summary>
        /// Method to Hide the side pane of the Smart Client.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("HideSidePane");
        
        /// <summary>
        /// Gets a value indicating whether the action is visible to the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Hide the side pane.
        /// </summary>
        public void HideSidePane()
        {
            // This does not check IsReady. It requires the main window to exist and have at least
            // one workroom, but SelectedWorkroom itself is not null-checked.
            if (ControllerManager.MultiWindowController.MainUIWindowManager != null && ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.Workrooms.Any())
            {
                // Only the main window's side pane is hidden, whichever window has the focus.
                ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom.HideSidePane();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the action is included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
