using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Makes it possible to open the export dialog.
    /// </summary>
    public class ShowExportDialogDeviceBasedAction : ActionBase
    {
        /// <summary>
        /// The Guid uniquely identifying this class.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("CC275DDC-5973-4EBA-9D8C-E2A2EFFBC6AE"); }
        }

        /// <summary>
        /// Gets information about the method to be called when an action has to be performed - for instance when the user activates an action button.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // The method is looked up by name, so this string must match
                // ShowExportDialogDevice and its parameter list.
                return GetType().GetMethod("ShowExportDialogDevice");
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
        /// Shows the export dialog.
        /// </summary>
        public void ShowExportDialogDevice(IList<Device> devices, DateTime startTime, DateTime endTime)
        {
            // Adds the given devices for the interval from startTime to endTime.
            IExportManager exportManager = ControllerManager.ApplicationController.ExportManager;

            var exportsAdded = exportManager.AddToExport(devices, startTime, endTime);
            // Notifies the user about any devices that were denied before deciding whether to
            // navigate.
            ExportResultsNotificationHelper.HandlePermissionDeniedResults(exportsAdded, ControllerManager);
            // Stays put only when every result was denied. An empty result list still navigates to
            // the export workspace, and so does a mix of denied and added results.
            if (exportsAdded.Any() && exportsAdded.All(result => result.Status == AddToExportStatus.PermissionDenied))
                return;

            ControllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace();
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
