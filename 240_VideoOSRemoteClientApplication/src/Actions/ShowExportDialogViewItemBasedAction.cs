using System;
using System.Linq;
using VideoOS.RemoteClient.Application.Managers.Export;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Makes it possible to open the export dialog based on the selected view 
    /// </summary>
    public class ShowExportDialogViewItemBasedAction : ActionBase
    {
        /// <summary>
        /// The Guid uniquely identifying this class.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("9BFF7D6F-3982-419F-A031-8BAA9A7551FA"); }
        }

        /// <summary>
        /// Gets information about the method to be called when an action has to be performed - for instance when the user activates an action button.
        /// </summary>
        public override System.Reflection.MethodInfo MethodInfo
        {
            get
            {
                // The method is found by its nameof, so a rename is checked at compile time.
                return GetType().GetMethod(nameof(ShowExportDialogViewItem));
            }
        }

        /// <summary>
        /// Gets the associated ActionGroup for this Action.
        /// </summary>
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.ApplicationGroup;
            }
        }

        /// <summary>
        /// Check license
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Check server version
        /// </summary>
        public override bool ApiVisible
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Shows the export dialog based on the selected view.
        /// </summary>
        public void ShowExportDialogViewItem()
        {
            if (!IsReady)
                return;

            Controllers.Workroom.IWorkroom workroom = SelectedWorkroom;
            if (workroom != null)
            {
                IExportManager exportManager = ControllerManager.ApplicationController.ExportManager;

                // Adds the selected view items of the current workroom to the export.
                var exportsAdded = exportManager.AddSelectedViewItemsToExport(workroom, true);
                // Denied items are reported before the navigation decision.
                ExportResultsNotificationHelper.HandlePermissionDeniedResults(exportsAdded,
                    ControllerManager);
                // Navigation is skipped only when there was at least one result and all of them
                // were denied. For example, 2 denied plus 1 added still navigates.
                if (exportsAdded.Any() && exportsAdded.All(result => result.Status == AddToExportStatus.PermissionDenied))
                    return;

                ControllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace();
            }
        }

        /// <summary>
        /// Gets whether this instance is included in exports.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
