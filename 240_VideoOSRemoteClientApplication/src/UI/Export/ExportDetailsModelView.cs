/*
 * Presents the outcome of an export to a WPF view: a status text, a link to the export folder, and
 * several lists of per-device results, each paired with a visibility value. Every property reads
 * straight from the wrapped ExportDetails on each access, so the result lists are rebuilt by
 * GetResults whenever a binding asks for them. The per-format lists share one filter. Devices are
 * walked in the order of ExportDeviceInformations, and related-device results are spliced in right
 * after their parent only when one of them reports important info or an error.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Utility;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.UI.Export.ExportDetailsDialog.resources;
using ExportResult = VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common.ExportResult;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    internal class ExportDetailsModelView
    {
        /// <summary>
        /// Set once by the constructor and dereferenced by every property, so the constructor needs
        /// a non-null ExportDetails.
        /// </summary>
        private ExportDetails _exportDetails = null;
        public ICommand OpenExportLocationCommand { get; private set; }
        /// <summary>
        /// Warnings count toward this flag for the format-specific collections, but for
        /// device-independent results only errors and important info do.
        /// </summary>
        public bool ExportHasErrorsOrImportantInfo => HasAnyErrorsOrImportantInfo;

        public Visibility ExportLocationVisibility
        {
            get
            {
                // A blank or whitespace path hides the link whatever the state. Otherwise only
                // Completed and CompletedWithErrors show it, so a Failed or Cancelled export
                // offers no folder to open.
                if (!string.IsNullOrWhiteSpace(ExportLocation))
                {
                    switch (_exportDetails.ExportState)
                    {
                        case ExportJob.ExportStates.NotStarted:
                        case ExportJob.ExportStates.Preparing:
                        case ExportJob.ExportStates.Exporting:
                        case ExportJob.ExportStates.Cancelling:
                        case ExportJob.ExportStates.Cancelled:
                            return Visibility.Hidden;
                        case ExportJob.ExportStates.Completed:
                        case ExportJob.ExportStates.CompletedWithErrors:
                            return Visibility.Visible;
                        case ExportJob.ExportStates.Failed:
                        default:
                            return Visibility.Hidden;
                    }
                }
                return Visibility.Hidden;
            }
        }
        public string ExportLocation => _exportDetails.ExportLocation;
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
                        // States still in progress, and Cancelled, show no status text; only the
                        // three terminal outcomes map to a resource string.
                        return "";
                    case ExportJob.ExportStates.Completed:
                        return Strings.ExportDetailsStatusTextCompleted;
                    case ExportJob.ExportStates.CompletedWithErrors:
                        return Strings.ExportDetailsStatusTextCompletedWithErrors;
                    case ExportJob.ExportStates.Failed:
                        return Strings.ExportDetailsStatusTextFailed;
                    default:
                        return "";
                }
            }
        }

        public Visibility DeviceIndependentExportsResultsVisibility => GetVisibility(DeviceIndependentExportResults);

        /// <summary>
        /// Device-independent results are returned as stored, without the per-device filter or the
        /// related-device splicing of GetResults.
        /// </summary>
        public List<ExportResult> DeviceIndependentExportResults
            => _exportDetails.ExportResults.DeviceIndependentExportResultCollection.ExportResults;

        public Visibility GeneralExportResultsVisibility => GetVisibility(GeneralExportResults);

        /// <summary>
        /// Passing false selects devices whose ContainsData is false, so general results cover
        /// exactly the devices the three format lists skip.
        /// </summary>
        public List<ExportResult> GeneralExportResults
            => GetResults(_exportDetails.ExportResults.GeneralExportResultCollection, verifyContainData: false);

        public Visibility SmartClientPlayerExportResultsVisibility => GetVisibility(SmartClientPlayerExportResults);

        public List<ExportResult> SmartClientPlayerExportResults
            => GetResults(_exportDetails.ExportResults.SmartClientPlayerExportResultCollection, true);

        public Visibility VideoClipExportResultsVisibility => GetVisibility(VideoClipExportResults);

        public List<ExportResult> VideoClipExportResults
            => GetResults(_exportDetails.ExportResults.VideoClipExportResultCollection, true);

        public Visibility StillImageExportResultsVisibility => GetVisibility(StillImageExportResults);

        public List<ExportResult> StillImageExportResults
            => GetResults(_exportDetails.ExportResults.StillImageExportResultCollection, true);

        public ExportDetailsModelView(ExportDetails exportDetails)
        {
            _exportDetails = exportDetails;
            // The command parameter is ignored; the path is read from ExportLocation when the
            // command runs.
            OpenExportLocationCommand = new DelegateCommand((o) => OpenExportLocation());
        }

        /// <summary>
        /// Result sections use Collapsed, so an empty section gives up its layout space, while the
        /// export location link uses Hidden and keeps its space.
        /// </summary>
        private static Visibility GetVisibility(List<ExportResult> results)
        {
            if (results.Count > 0)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds a flat list in device order, using only devices whose ContainsData equals
        /// verifyContainData. For each such device it copies the results from the collection's
        /// indexer, where null means the device has nothing in this collection. Example: with
        /// device A holding data and device B not, passing true looks only at A and passing false
        /// only at B.
        /// </summary>
        private List<ExportResult> GetResults(IExportResultCollection exportResultCollection, bool verifyContainData)
        {
            List<ExportResult> returnList = new List<ExportResult>();
            foreach (var exportDeviceInformation in _exportDetails.ExportResults.ExportDeviceInformations)
            {
                if (verifyContainData == exportDeviceInformation.ContainsData)
                {
                    var exportResult = exportResultCollection[exportDeviceInformation];
                    if (exportResult != null)
                    {
                        foreach (var exportResultItem in exportResult)
                        {
                            returnList.Add(exportResultItem);
                            if (exportResultItem.RelatedDevicesExportResult != null)
                            {
                                // The whole related-device list is appended once any entry is
                                // ImportantInfo or Error. If one of three related results is
                                // Error, all three follow the parent item; if none qualifies, none
                                // are shown.
                                bool exportResultItemContainsRelatedDevicesErrorOrImportantInfo = false;
                                foreach (var exportResultRelatedDeviceExportResult in exportResultItem.RelatedDevicesExportResult)
                                {

                                    if (exportResultRelatedDeviceExportResult.MessageLevel == MessageLevel.ImportantInfo ||
                                        exportResultRelatedDeviceExportResult.MessageLevel == MessageLevel.Error)
                                    {
                                        exportResultItemContainsRelatedDevicesErrorOrImportantInfo = true;
                                    }
                                }
                                if (exportResultItemContainsRelatedDevicesErrorOrImportantInfo)
                                {
                                    returnList.AddRange(exportResultItem.RelatedDevicesExportResult);
                                }
                            }
                        }
                    }
                }
            }
            return returnList;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Keeping the original logic")]
        private void OpenExportLocation()
        {
            // Initialized before the try so the log entry can print it even when reading
            // ExportLocation is what throws; it then shows as empty.
            string exportPath = "";
            try
            {
                exportPath = ExportLocation;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(exportPath));
            }
            catch (Exception exception)
            {
                WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, Strings.ExportLocationError,
                    Strings.ExportLocation, WpfMessageBoxButton.OK, VideoOS.Common.Definition.WpfMessageBoxImage.Error);

                // The logger may be null, hence the conditional call; the entry carries only the
                // exception message and the path.
                ILog log = LogManager.GetLogger("ClientLogger");
                log?.LogError("Opening the export path failed with exception: " + exception.Message + ". The path was: " + exportPath);
            }
        }

        private bool HasAnyErrorsOrImportantInfo
        {
            get
            {
                if (_exportDetails.ExportResults.GeneralExportResultCollection.HasErrorsOrWarningsOrImportantInfo ||
                    _exportDetails.ExportResults.SmartClientPlayerExportResultCollection.HasErrorsOrWarningsOrImportantInfo ||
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
