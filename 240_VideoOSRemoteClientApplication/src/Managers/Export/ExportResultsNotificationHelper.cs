using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Application.Managers.Export
{
    /// <summary>
    /// A helper class for creating notifications to users about export results
    /// </summary>
    public static class ExportResultsNotificationHelper
    {
        /// <summary>
        /// A negative configured duration falls back to 5 seconds; zero or more is used as given.
        /// </summary>
        private static TimeSpan _toastTimeSpan
        {
            get
            {
                if (ClientApplicationConfiguration.Toast_FixedToastDurationSeconds < 0)
                {
                    return TimeSpan.FromSeconds(5);
                }
                else
                {
                    return TimeSpan.FromSeconds(ClientApplicationConfiguration.Toast_FixedToastDurationSeconds);
                }
            }
        }

        /// <summary>
        /// Shows toasts for successfully added exports.
        /// </summary>
        /// <param name="addToExportResults">the total itetration result from exporting</param>
        /// <param name="controllerManager">a singleton controller manager</param>
        /// <param name="dismissed">callback for when toast is dismissed</param>
        /// <param name="activated">callback for when toast is activated</param>
        /// <param name="expired">callback for when toast has expired</param>
        public static void ShowSuccessToasts(
            IEnumerable<AddToExportResult> addToExportResults,
            [NotNull] IControllerManager controllerManager,
            Action dismissed = null,
            Action activated = null,
            Action expired = null
        )
        {
            if (addToExportResults == null) return;

            // Get all items that were successfully added to the export list
            var successAdded = addToExportResults.Where(result => result.Status == AddToExportStatus.Success);

            // Count and First each enumerate the filtered sequence again, so the input should be
            // safe to enumerate more than once.
            int count = successAdded.Count();
            if (count == 0) return;
                
            string deviceName = string.Empty;

            // A device or view item name is needed only for the single-item text; several items
            // show just the count.
            if (count == 1)
            {
                ExportSettings item = successAdded.First().Item;
                // Falls back to the view item name when there is no device setting; if both are
                // null this throws.
                deviceName = item.ExportDeviceSetting != null ? item.ExportDeviceSetting.DeviceName : item.ExportViewItemSetting.DisplayName;
            }

            string text = count > 1 ?
                string.Format(CultureInfo.CurrentCulture, Strings.ExportConfirmationToastMultiple, count) :
                string.Format(CultureInfo.CurrentCulture, Strings.ExportConfirmationToastSingle, deviceName);

            var successToast = new TextToast(
                Guid.NewGuid(),
                _toastTimeSpan,
                dismissed,
                activated,
                expired,
                new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/resources/ToastConfirmation.png") },
                text,
                string.Empty,
                string.Empty
            );

            controllerManager.ApplicationController.ToastManager.AddToast(successToast);
        }

        /// <summary>
        /// Shows toasts for exports that were already added to the export list
        /// </summary>
        /// <param name="addToExportResults">the total itetration result from exporting</param>
        /// <param name="controllerManager">a singleton controller manager</param>
        /// <param name="dismissed">callback for when toast is dismissed</param>
        /// <param name="activated">callback for when toast is activated</param>
        /// <param name="expired">callback for when toast has expired</param>
        public static void ShowAlreadyAddedToasts(
            IEnumerable<AddToExportResult> addToExportResults,
            [NotNull] IControllerManager controllerManager,
            Action dismissed = null,
            Action activated = null,
            Action expired = null
        )
        {
            if (addToExportResults == null) return;

            // Get all items that were already added to the export list
            var alreadyAdded = addToExportResults.Where(result => result.Status == AddToExportStatus.AlreadyAdded);

            int count = alreadyAdded.Count();
            // Nothing to report, so no toast is created.
            if (count == 0) return;

            string deviceName = string.Empty;

            if (count == 1)
            {
                ExportSettings item = alreadyAdded.First().Item;
                deviceName = item.ExportDeviceSetting != null ? item.ExportDeviceSetting.DeviceName : item.ExportViewItemSetting.DisplayName;
            }

            string text = count > 1 ?
                string.Format(CultureInfo.CurrentCulture, Strings.ExportExistingToastMultiple, count) :
                string.Format(CultureInfo.CurrentCulture, Strings.ExportExistingToastSingle, deviceName);

            var duplicateToast = new TextToast(
                Guid.NewGuid(),
                _toastTimeSpan,
                dismissed,
                activated,
                expired,
                new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/resources/ToastError.png") },
                text,
                string.Empty,
                string.Empty
            );

            controllerManager.ApplicationController.ToastManager.AddToast(duplicateToast);
        }

        /// <summary>
        /// Shows toasts for exports that failed to be added to the export list
        /// </summary>
        /// <param name="addToExportResults">the total itetration result from exporting</param>
        /// <param name="controllerManager">a singleton controller manager</param>
        /// <param name="dismissed">callback for when toast is dismissed</param>
        /// <param name="activated">callback for when toast is activated</param>
        /// <param name="expired">callback for when toast has expired</param>
        public static void ShowPermissionDeniedToasts(
            IEnumerable<AddToExportResult> addToExportResults,
            [NotNull] IControllerManager controllerManager,
            Action dismissed = null,
            Action activated = null,
            Action expired = null
        )
        {
            if (addToExportResults == null) return;

            // Denied items are counted against all results, so the text says all were denied only
            // when every result was denied.
            int count = addToExportResults.Count(result => result.Status == AddToExportStatus.PermissionDenied);
            if (count > 0)
            {
                // Results whose status is neither Success nor AlreadyAdded also count toward the
                // total here.
                string text = count == addToExportResults.Count() ?
                    Strings.ExportDeniedToastAll : Strings.ExportDeniedToastSome;

                var warningToast = new TextToast(
                    Guid.NewGuid(),
                    _toastTimeSpan,
                    dismissed,
                    activated,
                    expired,
                    new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/resources/ToastError.png") },
                    text,
                    string.Empty,
                    string.Empty
                );

                controllerManager.ApplicationController.ToastManager.AddToast(warningToast);
            }
        }

        /// <summary>
        /// Shows an error in the message bar
        /// </summary>
        /// <param name="addToExportResults">the total itetration result from exporting</param>
        /// <param name="controllerManager">a singleton controller manager</param>
        public static void ShowPermissionDeniedStatusBarError(
            IEnumerable<AddToExportResult> addToExportResults,
            [NotNull] IControllerManager controllerManager
        )
        {
            if (addToExportResults == null) return;

            // Get all items that were permission denied to be added to the export list
            var permissionDenied = addToExportResults.Where(result => result.Status == AddToExportStatus.PermissionDenied);
            // Stops here when nothing was denied, so no message bar entry appears.
            if (permissionDenied.Count() < 1) return;

            // Only denied results with a device setting are expected here; a view-item result
            // would throw on the null device setting.
            string commaSeparatedListOfDevices = string.Join(", ", permissionDenied.Select(x => x.Item.ExportDeviceSetting.DeviceName));

            var clientMessage = new ClientMessage(Guid.NewGuid())
            {
                Text = string.Format(CultureInfo.CurrentCulture, Strings.ExportDeniedMessageBar, commaSeparatedListOfDevices),
                ButtonText = Strings.ExportDeniedMessageBarDetails,
                IsClosable = true,
                MessageType = MessageType.Error,
                OnButtonClicked = (a, e) =>
                {
                    // The device list is captured when the message is built, so the popup shows
                    // the same names as the bar.
                    WpfMessageBox.Show(
                        System.Windows.Application.Current.MainWindow,
                        string.Format(CultureInfo.CurrentCulture, Strings.ExportDeniedErrorPopupBody, commaSeparatedListOfDevices),
                        Strings.ExportDeniedErrorPopupTitle,
                        WpfMessageBoxButton.OK,
                        WpfMessageBoxImage.Warning
                    );
                }
            };

            controllerManager.ClientMessageController.AddMessage(clientMessage);
        }

        /// <summary>
        /// Helper so we don't have to call these all seperately
        /// </summary>
        /// <param name="addToExportResults">the total itetration result from exporting</param>
        /// <param name="controllerManager">a singleton controller manager</param>
        public static void HandlePermissionDeniedResults(IEnumerable<AddToExportResult> addToExportResults, [NotNull] IControllerManager controllerManager)
        {
            // Toasts for the denied results
            ShowPermissionDeniedToasts(addToExportResults, controllerManager);

            // These have a button that shows a popup with verbose details, so they belong in the messagebar
            ShowPermissionDeniedStatusBarError(addToExportResults, controllerManager);
        }
    }
}
