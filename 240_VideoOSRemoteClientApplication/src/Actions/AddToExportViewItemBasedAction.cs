using System;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.UI.Common.WPF;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to add the selected view items to the export
    /// </summary>
    public class AddToExportViewItemBasedAction : ActionBase, IButtonAction, IActionPlugin
    {
        #region IAction Interface

        public override Guid Id => new Guid("44553435-B40F-49A9-8B9E-A72C5AA87DFA");

        /// <summary>
        /// The method is found by its nameof, so it stays correct if AddToExport is renamed.
        /// </summary>
        public override System.Reflection.MethodInfo MethodInfo => GetType().GetMethod(nameof(AddToExport));

        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        public override bool PluginLicenseOk => true;

        public override bool ApiVisible => true;

        /// <summary>
        /// Add selected camera/evidence lock item to export
        /// </summary>
        public void AddToExport()
        {
            if (!IsReady)
            {
                return;
            }
            // When no workroom is selected, nothing is added and no toast is shown.
            var workroom = SelectedWorkroom;
            if (workroom != null)
            {
                var results = ControllerManager.ApplicationController.ExportManager.AddSelectedViewItemsToExport(workroom, false);
                // The same result set goes to all three helpers, so each one shows its own
                // category (successes, items already added, permission denied).
                ExportResultsNotificationHelper.ShowSuccessToasts(results, ControllerManager, activated: ControllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace);
                ExportResultsNotificationHelper.ShowAlreadyAddedToasts(results, ControllerManager, activated: ControllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace);
                ExportResultsNotificationHelper.HandlePermissionDeniedResults(results, ControllerManager);
            }
        }

        public bool IncludeInExport => true;

        #endregion IAction Interface
    }
}
