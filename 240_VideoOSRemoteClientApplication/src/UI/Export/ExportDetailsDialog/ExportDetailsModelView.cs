/*
 * Adapts one ExportDetails object into the flat properties the export details view binds to: a
 * status text for the job's end state, a location and its file URI, one result list per export
 * format, and a visibility for each list. Each getter reads the wrapped ExportDetails again on
 * every call, so nothing is cached. All per-format lists except the device-independent one are
 * built by GetResults. GetResults walks the device list in its stored order and adds each device's
 * results, followed by any related-device results that carry an error or important info. The
 * visibility properties derive from those same lists, and ExportHasErrorsOrImportantInfo
 * summarises all five result collections.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.UI.Export.ExportDetailsDialog.resources;

namespace VideoOS.RemoteClient.Application.UI.Export.ExportDetailsDialog
{
    /// <summary>
    /// ModelView that is passed between View and ViewModel / Code-behind for export details.
    /// </summary>
    internal class ExportDetailsModelView
    {
        #region Private fields

        /// <summary>
        /// Source of every value exposed here; it is set once in the constructor and only read
        /// afterwards.
        /// </summary>
        private readonly ExportDetails _exportDetails;
        #endregion

        #region Properties and methods

        /// <summary>
        /// Public view of the private check at the end of the class, which covers all five result
        /// collections.
        /// </summary>
        public bool ExportHasErrorsOrImportantInfo
        {
            get
            {
                return HasAnyErrorsOrImportantInfo;
            }
        }

        public Visibility ExportLocationVisibility
        {
            get
            {
                // The location shows only when it has non-whitespace text and the job ended in
                // Completed or CompletedWithErrors. Any other state gives Hidden, which keeps the
                // element's layout space instead of collapsing it.
                if (!String.IsNullOrWhiteSpace(ExportLocation))
                {
                    switch (_exportDetails.ExportState)
                    {
                        case ExportJob.ExportStates.Completed:
                        case ExportJob.ExportStates.CompletedWithErrors:
                            return Visibility.Visible;
                        default:
                            return Visibility.Hidden;
                    }
                }
                return Visibility.Hidden;
            }
        }

        public string ExportLocation
        {
            get
            {
                return _exportDetails.ExportLocation;
            }
        }

        public Uri ExportLocationUri
        {
            get
            {
                try
                {
                    // Prefixes the raw location with the file scheme. If Uri construction throws
                    // on a malformed location, the exception is swallowed and null is returned, so
                    // a binding gets no link rather than an error.
                    return new Uri("file://" + ExportLocation);
                }
                catch
                {
                }
                return null;
            }
        }

        public string StatusText
        {
            get
            {
                // Only Completed, CompletedWithErrors and Failed have text; any other state yields
                // an empty string, so the status line shows nothing.
                switch (_exportDetails.ExportState)
                {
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

        public Visibility DeviceIndependentExportsResultsVisibility
        {
            get
            {
                // Visible when the list has at least one entry, Collapsed when it is empty, so a
                // section with no results takes no space.
                return GetVisibility(DeviceIndependentExportResults);
            }
        }
        public List<ExportResult> DeviceIndependentExportResults
        {
            get
            {
                // Returned straight from its collection, unlike the other lists, so it is not
                // walked per device and gets no related-device rows added.
                return _exportDetails.ExportResults.DeviceIndependentExportResultCollection.ExportResults;
            }
        }

        public Visibility GeneralExportResultsVisibility
        {
            get
            {
                return GetVisibility(GeneralExportResults);
            }
        }
        public List<ExportResult> GeneralExportResults
        {
            get
            {
                return GetResults(_exportDetails.ExportResults.GeneralExportResultCollection);
            }
        }
        public Visibility SmartClientPlayerExportResultsVisibility
        {
            get
            {
                return GetVisibility(SmartClientPlayerExportResults);
            }
        }
        public List<ExportResult> SmartClientPlayerExportResults
        {
            get
            {
                return GetResults(_exportDetails.ExportResults.SmartClientPlayerExportResultCollection);
            }
        }
        public Visibility VideoClipExportResultsVisibility
        {
            get
            {
                return GetVisibility(VideoClipExportResults);
            }
        }
        public List<ExportResult> VideoClipExportResults
        {
            get
            {
                return GetResults(_exportDetails.ExportResults.VideoClipExportResultCollection);
            }
        }
        public Visibility StillImageExportResultsVisibility
        {
            get
            {
                return GetVisibility(StillImageExportResults);
            }
        }
        public List<ExportResult> StillImageExportResults
        {
            get
            {
                return GetResults(_exportDetails.ExportResults.StillImageExportResultCollection);
            }
        }

        public ExportDetailsModelView(ExportDetails exportDetails)
        {
            _exportDetails = exportDetails;
        }

        #endregion

        #region Help methods

        /// <summary>
        /// Expects a non-null list, since Count is read without a check.
        /// </summary>
        private static Visibility GetVisibility(List<ExportResult> results)
        {
            if (results.Count > 0)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Flattens one format's results into display order. For each device in
        /// ExportDeviceInformations it appends that device's results, and after each result it may
        /// append that result's related-device results. Example: a camera result with two related
        /// results, one at Error and one at another level, yields three rows: the camera, then both
        /// related rows. If neither related result were Error or ImportantInfo, only the camera row
        /// would appear.
        /// </summary>
        private List<ExportResult> GetResults(IExportResultCollection exportResultCollection)
        {
            var viewResultList = new List<ExportResult>();
            foreach (var exportDeviceInformation in _exportDetails.ExportResults.ExportDeviceInformations)
            {
                // A device with no entry in this format's collection gives null and is skipped.
                List<ExportResult> results = exportResultCollection[exportDeviceInformation];
                if (results != null)
                {
                    foreach (var exportResult in results)
                    {
                        viewResultList.Add(exportResult);
                        // If there are child results, and we have errors / important info, we need to show mapping for it...
                        if (exportResult.RelatedDevicesExportResult != null)
                        {
                            // Every related result is scanned; the flag only decides whether the
                            // whole related group is added.
                            var relevantChildErrors = false;
                            foreach (var childResult in exportResult.RelatedDevicesExportResult)
                            {
                                if (childResult.MessageLevel == MessageLevel.ImportantInfo || childResult.MessageLevel == MessageLevel.Error)
                                {
                                    relevantChildErrors = true;
                                }
                            }
                            if (relevantChildErrors)
                            {
                                // Adds all related results, including those below Error or
                                // ImportantInfo, so the group is shown complete.
                                viewResultList.AddRange(exportResult.RelatedDevicesExportResult);
                            }
                        }
                    }
                }
            }
            return viewResultList;
        } 
        #endregion

        #region Private Properties and methods

        private bool HasAnyErrorsOrImportantInfo
        {
            get
            {
                // Stops at the first collection that reports a problem. The device-independent
                // collection is checked with HasErrorsOrImportantInfo, so warnings there alone
                // leave this false, while warnings in the four format collections make it true.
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
        #endregion
    }
}
