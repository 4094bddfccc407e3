/*
 * Presents one export job's outcome to the export details pane. All values come from a single
 * ExportDetails object. The job's ExportState selects the status text and whether the export
 * location is shown. GetResults filters each per-format result collection through the job's device
 * order and the device informations stored with the results, then wraps the hits in
 * ExportResultViewModel objects for the XAML lists. OpenExportLocationCommand opens the export
 * folder in the shell, and any failure is reported in a warning box and logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Microsoft.Extensions.Logging;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.UI.Export.resources;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Class representing the properties and commands of the content pane of the ExportJobDetails-usercontrol
    /// </summary>
    class ExportJobDetailsViewModel : ViewModelBase
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        /// <summary>
        /// Sole data source; every property below reads through it on each access, so the values
        /// reflect the job's state at the time of the read.
        /// </summary>
        private readonly ExportDetails _exportDetails;
        public bool ShowRestoreExportList { get; }
        public Func<bool> RestoreExportListFunc { get; }
        public ICommand OpenExportLocationCommand { get; private set; }
        /// <summary>
        /// The combined check is private; this property exposes it to bindings.
        /// </summary>
        public bool ExportHasErrorsOrWarningsOrImportantInfo => HasAnyErrorsOrWarningsOrImportantInfo;
        /// <summary>
        /// Hidden, which keeps layout space, applies when there is no location or the state is not
        /// covered by the switch. Collapsed applies to unfinished, cancelled and failed jobs.
        /// Visible applies only to Completed and CompletedWithErrors.
        /// </summary>
        public Visibility ExportLocationVisibility
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(ExportLocation))
                {
                    switch (_exportDetails.ExportState)
                    {
                        case ExportJob.ExportStates.NotStarted:
                        case ExportJob.ExportStates.Preparing:
                        case ExportJob.ExportStates.Exporting:
                        case ExportJob.ExportStates.Cancelling:
                        case ExportJob.ExportStates.Cancelled:
                            {
                                return Visibility.Collapsed;
                            }
                        case ExportJob.ExportStates.Completed:
                        case ExportJob.ExportStates.CompletedWithErrors:
                            {
                                return Visibility.Visible;
                            }
                        case ExportJob.ExportStates.Failed:
                            {
                                return Visibility.Collapsed;
                            }
                    }
                }

                return Visibility.Hidden;
            }
        }

        public string ExportLocation => _exportDetails.ExportLocation;

        /// <summary>
        /// Unfinished and cancelled jobs get an empty string, so only finished states show a
        /// message.
        /// </summary>
        public string StatusText
        {
            get
            {
                switch (_exportDetails.ExportState)
                {
                    case ExportJob.ExportStates.NotStarted:
                    case ExportJob.ExportStates.Preparing:
                    case ExportJob.ExportStates.Exporting:
                    case ExportJob.ExportStates.Cancelling:
                    case ExportJob.ExportStates.Cancelled:
                        {
                            return "";
                        }
                    case ExportJob.ExportStates.Completed:
                        {
                            return Strings.ExportDetailsStatusTextCompleted;
                        }
                    case ExportJob.ExportStates.CompletedWithErrors:
                        {
                            return Strings.ExportDetailsStatusTextCompletedWithErrors;
                        }
                    case ExportJob.ExportStates.Failed:
                        {
                            return Strings.ExportDetailsStatusTextFailed;
                        }
                }

                return "";
            }
        }

        /// <summary>
        /// Device-independent results are not tied to a device, so they skip the device-order
        /// filtering in GetResults and every item is wrapped directly.
        /// </summary>
        public List<ExportResultViewModel> DeviceIndependentExportResults
        {
            get
            {
                return _exportDetails.ExportResults.DeviceIndependentExportResultCollection.ExportResults.Select(item => new ExportResultViewModel(item)).ToList();   
            }
        }

        public List<ExportResultViewModel> GeneralExportResults
        {
            get
            {
                // Passes false, so only device entries whose ContainsData is false are taken from
                // the general collection; the other formats below pass true.
                return GetResults(_exportDetails.ExportResults.GeneralExportResultCollection, false);
            }
        }

        public List<ExportResultViewModel> SmartClientPlayerExportResults
        {
            get
            {
                return GetResults(_exportDetails.ExportResults.SmartClientPlayerExportResultCollection, true);
            }
        }

        public List<ExportResultViewModel> VideoClipMergedExportResults
        {
            get
            {
                return GetResults(_exportDetails.ExportResults.VideoClipMergedExportResultCollection, true);
            }
        }

        public List<ExportResultViewModel> VideoClipExportResults
        {
            get
            {
                return GetResults(_exportDetails.ExportResults.VideoClipExportResultCollection, true);
            }
        }

        public List<ExportResultViewModel> StillImageExportResults
        {
            get
            {
                return GetResults(_exportDetails.ExportResults.StillImageExportResultCollection, true);
            }
        }

        /// <summary>
        /// A new DelegateCommand is built per instance; the command ignores its parameter and
        /// always opens ExportLocation.
        /// </summary>
        public ExportJobDetailsViewModel([NotNull] ExportDetails exportDetails, bool showRestoreExportList, Func<bool> restoreExportListFunc)
        {
            // exportDetails is checked with NullCheck before it is stored, since every property
            // dereferences it.
            exportDetails.NullCheck();

            _exportDetails = exportDetails;
            ShowRestoreExportList = showRestoreExportList;
            RestoreExportListFunc = restoreExportListFunc;
            OpenExportLocationCommand = new DelegateCommand(o =>
            {
                OpenExportLocation();
            });
        }

        /// <summary>
        /// Inserts the OEM string from OemResourceController into the localized title format, using
        /// the current culture.
        /// </summary>
        public string SmartClientPlayerDetailsTitle
        {
            get
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.SmartClientPlayerDetailsTitle, OemResourceController.Instance.MeltaLioString);
            }
        }

        /// <summary>
        /// Builds a flat list in device-order sequence. Each matching result is followed, when
        /// needed, by its related-device results. If there is no device order, or it is empty, an
        /// empty list is returned.
        /// </summary>
        private List<ExportResultViewModel> GetResults(IExportResultCollection exportResultCollection, bool verifyContainData)
        {
            var returnValue = new List<ExportResultViewModel>();

            var deviceOrders = _exportDetails.ExportData.ExportDeviceOrder;
            if (deviceOrders != null && deviceOrders.Any())
            {
                // Maps each device-order entry to the device informations with the same device id
                // and exactly the same start and end times. For example, an entry for one camera
                // over a five-minute span matches only informations covering that same span.
                // ToDictionary throws if the order contains two equal entries.
                var deviceInfoOrdered =
                    deviceOrders.ToDictionary(
                        d => d,
                        d => _exportDetails.ExportResults.ExportDeviceInformations.Where(
                            x => x.Device.DeviceId == d.DeviceId && x.TimeInterval.StartTime == d.StartTime && x.TimeInterval.EndTime == d.EndTime).ToList());

                foreach (var deviceInfoPair in deviceInfoOrdered)
                {
                    // An information is kept only when its ContainsData equals verifyContainData.
                    // True keeps entries with data, and false keeps only entries without data.
                    foreach (var exportDeviceInformation in deviceInfoPair.Value)
                    {
                        //if verifyContainData is false we add all exportDeviceInformations
                        //if verifyContainData is true we only add exportDeviceInformations that contains data
                        if (verifyContainData == exportDeviceInformation.ContainsData)
                        {
                            // The collection is indexed by the device information; a null result
                            // means that format has nothing for the device, and the device is
                            // skipped.
                            var results = exportResultCollection[exportDeviceInformation];
                            if (results != null)
                            {
                                foreach (var exportResult in results)
                                {
                                    returnValue.Add(new ExportResultViewModel(exportResult));

                                    //check if there are any results in RelatedDevicesExportResult, 
                                    //if RelatedDevicesExportResult contains error/importantInfo we add the devices related exports, 
                                    //otherwise we skip
                                    if (exportResult.RelatedDevicesExportResult != null)
                                    {
                                        // Related results are appended only if at least one of
                                        // them is an Error or ImportantInfo. Warnings alone leave
                                        // them out, and when any one qualifies, all of them are
                                        // added, including plain ones.
                                        var showRelatedDevices = false;
                                        foreach (var relatedExportResult in exportResult.RelatedDevicesExportResult)
                                        {
                                            if (relatedExportResult.MessageLevel == MessageLevel.ImportantInfo
                                                || relatedExportResult.MessageLevel == MessageLevel.Error)
                                            {
                                                showRelatedDevices = true;
                                            }
                                        }

                                        if (showRelatedDevices)
                                        {
                                            returnValue.AddRange(exportResult.RelatedDevicesExportResult.Select(item => new ExportResultViewModel(item)));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Runs from OpenExportLocationCommand. Any exception from reading the path or starting the
        /// process is caught, so the command never throws to the UI.
        /// </summary>
        private void OpenExportLocation()
        {
            // Initialized outside the try so the log message can still include it, as empty, if
            // reading ExportLocation fails.
            var exportLocation = "";
            try
            {
                exportLocation = ExportLocation;
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // A trailing separator is appended, so a folder such as "C:\Exports" is passed to
                // the shell as "C:\Exports\".
                startInfo.FileName = exportLocation + Path.DirectorySeparatorChar;
                // Shell execution with the open verb lets the operating system open the folder in
                // its default handler instead of launching it as an executable.
                startInfo.UseShellExecute = true;
                startInfo.Verb = "open";
                Process.Start(startInfo);
            }
            catch (Exception e)
            {
                // The warning is owned by the application's main window, and the discard drops the
                // button result because only OK is offered.
                _ = WpfMessageBox.Show(System.Windows.Application.Current.MainWindow,
                Strings.ExportLocationError,
                Strings.ExportLocation,
                WpfMessageBoxButton.OK,
                WpfMessageBoxImage.Warning);
                _logger?.LogError(e, "Opening the export path failed with exception: {ExceptionMessage}. The path was: {Path}", e.Message, exportLocation);
            }
        }

        /// <summary>
        /// The device-independent collection is checked only for errors or important info, so its
        /// warnings do not count here. The five per-format collections also count warnings.
        /// </summary>
        private bool HasAnyErrorsOrWarningsOrImportantInfo
        {
            get
            {
                if (_exportDetails.ExportResults.GeneralExportResultCollection.HasErrorsOrWarningsOrImportantInfo ||
                    _exportDetails.ExportResults.SmartClientPlayerExportResultCollection.HasErrorsOrWarningsOrImportantInfo ||
                    _exportDetails.ExportResults.VideoClipMergedExportResultCollection.HasErrorsOrWarningsOrImportantInfo ||
                    _exportDetails.ExportResults.StillImageExportResultCollection.HasErrorsOrWarningsOrImportantInfo ||
                    _exportDetails.ExportResults.VideoClipExportResultCollection.HasErrorsOrWarningsOrImportantInfo ||
                    _exportDetails.ExportResults.DeviceIndependentExportResultCollection.HasErrorsOrImportantInfo)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
