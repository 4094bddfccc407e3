/*
 * Tray menu item that lets the user move the folder where investigation exports are stored. A
 * click resolves the current folder and checks that it exists and can be accessed, then opens a
 * non-modal location dialog. When the dialog is dismissed with a new path, the change is made by
 * an elevated ChangeExportFolderAction. The same elevated setter is also passed to the dialog's
 * view model as a callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.TrayController.Common.ElevatedActions;
using VideoOS.Mobile.TrayController.Common.FilesLocationDialog;
using VideoOS.Mobile.TrayController.Common.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.CommonUtilities;

namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{
    public class ChangeExportFolderMenuItem : IMenuItem
    {
        /// <summary>
        /// The item is enabled only while the service is running.
        /// </summary>
        public List<ServiceControllerStatus> EnabledStatuses { get; } = new List<ServiceControllerStatus>
        {
            ServiceControllerStatus.Running
        };



        /// <summary>
        /// A copy of the shared TrayUtil message table, so the constructor's override for
        /// ServiceNotInitialized changes only this instance.
        /// </summary>
        Dictionary<CommonReturnCode, string> _errorMessages = new Dictionary<CommonReturnCode, string>(TrayUtil.errorMessages);

        private readonly IResourceProvider _iResourceProvider;
        private readonly Func<string> _exportLocationProvider;
        private readonly FilesLocationDialogViewModel.GetStringActionParam _getExportStatus;
        private readonly FilesLocationDialogViewModel.GetIntActionParam _getInvestigationsStatus;
        private string _investigationsFolder;

        public ChangeExportFolderMenuItem(IResourceProvider resourceProvider, Func<string> exportLocationProvider, FilesLocationDialogViewModel.GetStringActionParam getExportStatus, FilesLocationDialogViewModel.GetIntActionParam getInvestigationsStatus)
        {
            _iResourceProvider = resourceProvider;
            _exportLocationProvider = exportLocationProvider;
            // The folder is read here and again on every click, so the dialog always starts from
            // the location configured at that moment.
            _investigationsFolder = exportLocationProvider?.Invoke();
            _getExportStatus = getExportStatus;
            _getInvestigationsStatus = getInvestigationsStatus;
            _errorMessages[CommonReturnCode.ServiceNotInitialized] = string.Format(VideoOS.Mobile.TrayController.Common.Resources.Messages.MsgServiceNotInitialized, _iResourceProvider.ShortServiceName);
        }

        /// <summary>
        /// Uses the export location configured in ServerConfig as the folder provider.
        /// </summary>
        public ChangeExportFolderMenuItem(IResourceProvider resourceProvider, FilesLocationDialogViewModel.GetStringActionParam getExportStatus, FilesLocationDialogViewModel.GetIntActionParam getInvestigationsStatus) : this(resourceProvider, ServerConfig.Instance.GetExportLocationFromConfig, getExportStatus, getInvestigationsStatus)
        {
        }

        public string Name => Common.Properties.Resources.ChangeInvestigationsFolder;
        public bool BeginGroup { get; set; }
        public EventHandler OnItemClick => ChangeExportFolderMenuItemClick;
        public bool IsDefault => false;
        public bool RequiresServerConnection => true;
        public string TaTag => "ChangeExportsLocation";

        private void ChangeExportFolderMenuItemClick(object sender, EventArgs e)
        {
            // If the provider is null or returns a blank value, the folder falls back to an
            // Exports path under the common application data directory for this product.
            _investigationsFolder = _exportLocationProvider?.Invoke();
            if (string.IsNullOrWhiteSpace(_investigationsFolder))
            {
                _investigationsFolder = DirectoryHelper.BuildCommonApplicationDataFilePath(
                    "Exports",
                    OemResources.Instance.MobileServerProductNameWithoutCompany,
                    OemResources.Instance.OemVendorProgramDataFolderName,
                    true);
            }

            // One message covers both failures below: a missing folder, and a folder the tray user
            // cannot be given access to. Either one ends the click without opening the dialog.
            var errorMessageAndAction = Resources.Messages.MsgErrorCantFindExportFolder + "\"" + _investigationsFolder + "\".\n" + Resources.Messages.MsgErrorCheckExportFolder;
            if (!Directory.Exists(_investigationsFolder))
            {              
                TrayUtil.ReportError(errorMessageAndAction);
                return;
            }

            try
            {
                ActionMenuItem.MakeSureTrayControllerUserHasAccessRights(_investigationsFolder);
            }
            catch (Exception)
            {
                TrayUtil.ReportError(errorMessageAndAction);
                return;
            }
            
            // The view model receives the elevated setter and both status callbacks. The dialog
            // does not block, and its result arrives through DialogDismissed.
            var viewModel = new FilesLocationDialogViewModel(_investigationsFolder, Environment.MachineName, Common.Properties.Resources.LocationDialogTitle, Common.Properties.Resources.LocationDialogTextBlockOldInvestigationsText, SetExportLocationElevated, _getExportStatus, _getInvestigationsStatus);
            var dialog = new FilesLocationDialogView(viewModel);

            ((UI.Interfaces.IDialog)dialog).DialogDismissed += LocationDialogDismissed;
            ((UI.Interfaces.IDialog)dialog).ActivateDialog();
        }

        private void LocationDialogDismissed(object sender, UI.Interfaces.IDialogDismissEventArgs e)
        {
            // Unsubscribes first, so the dismissed dialog no longer keeps a handler pointing back
            // to this item.
            if (sender is UI.Interfaces.IDialog dialog)
                dialog.DialogDismissed -= LocationDialogDismissed;

            // The change runs only when the dialog was confirmed and returned location arguments,
            // the path is not empty, and it differs by ordinal comparison from the folder the
            // click started with.
            if (e.DialogResult == true && e is DismissLocationDialogArgs args &&  
                !string.IsNullOrEmpty(args.LocationPath) && !args.LocationPath.Equals(_investigationsFolder))
            {
                SetExportLocationElevated(args.LocationPath, args.OldFilesAction);
            }
        }

        /// <summary>
        /// Passes the configuration path, the chosen folder and the choice for existing files to an
        /// action that runs in an elevated process.
        /// </summary>
        private void SetExportLocationElevated(string selectedPath, Portable.MetaChannel.CommEntries.OldFilesConfig oldExportsAction)
        {
            var action = new ChangeExportFolderAction(new ChangeExportFolderActionParams
            {
                ConfigPath = _iResourceProvider.ConfiguratioPath,
                SelectedPath = selectedPath,
                OldFilesConfig = oldExportsAction,
            });
            action.ExecuteElevatedProcess();
        }
    }
}
