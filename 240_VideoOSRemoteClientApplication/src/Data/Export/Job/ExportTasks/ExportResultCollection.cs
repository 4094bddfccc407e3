using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// A collection of export results.
    /// </summary>
    internal class ExportResultCollection : IExportResultCollection
    {
        /// <summary>
        /// Keyed by ExportDeviceInformation.Id, not by the device's DeviceId, so two entries for
        /// the same device with different Ids are kept apart.
        /// </summary>
        private Dictionary<System.Guid, ExportResult> _exportResults;

        /// <summary>
        /// Gets a value indicating whether this collection has errors.
        /// </summary>
        /// <value><c>true</c> if it has errors; otherwise, <c>false</c>.</value>
        public bool HasErrors
        {
            get
            {
                // Stops at the first error found; an empty collection reports false.
                foreach (ExportResult exportResult in _exportResults.Values)
                {
                    if (exportResult.MessageLevel == MessageLevel.Error)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this collection has errors or important info.
        /// </summary>
        /// <value>
        /// <c>true</c> if it has errors or important info; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrorsOrImportantInfo
        {
            get
            {
                foreach (ExportResult exportResult in _exportResults.Values)
                {
                    if (exportResult.MessageLevel == MessageLevel.Error || exportResult.MessageLevel == MessageLevel.ImportantInfo)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a 'list' of export results corresponding to a <see cref="ExportDeviceInformation"/> object.
        /// </summary>
        /// <value>The export results.</value>
        public List<ExportResult> this[ExportDeviceInformation eci]
        {
            // May return null when neither the device nor any of its related devices has a stored
            // result.
            get { return GetExportResults(eci); }
        }


        /// <summary>
        /// Gets a value indicating how many export results exist in this collection.
        /// </summary>
        /// <value>The number of export results.</value>
        public int Count
        {
            get { return _exportResults.Count; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ExportResultCollection"/> class.
        /// </summary>
        public ExportResultCollection()
        {
            _exportResults = new Dictionary<System.Guid, ExportResult>();
        }


        /// <summary>
        /// Adds the specified export device information.
        /// </summary>
        /// <param name="exportDeviceInformation">The export device information.</param>
        /// <param name="message">The message.</param>
        /// <param name="messageLevel">The message level.</param>
        public void Add(ExportDeviceInformation exportDeviceInformation, string message, MessageLevel messageLevel)
        {
            ExportResult exportResult = new ExportResult(exportDeviceInformation.Device.DeviceId);
            exportResult.TimeInterval = new TimeInterval(exportDeviceInformation.StartTime, exportDeviceInformation.EndTime);
            exportResult.Message = message;
            exportResult.MessageLevel = messageLevel;
            // Adding again for the same Id replaces the earlier result instead of adding a second
            // one.
            _exportResults[exportDeviceInformation.Id] = exportResult;
        }

        /// <summary>
        /// Gets the export results.
        /// </summary>
        /// <param name="exportCameraInformation">The export camera information.</param>
        /// <returns></returns>
        private List<ExportResult> GetExportResults(ExportDeviceInformation exportCameraInformation)
        {
            // Stays null, not empty, when nothing is stored for the device or its related devices,
            // and callers get that null back.
            List<ExportResult> exportResults = null;
            ExportResult mainExportResult = null;

            // Get the export result associated with the camera itself
            if (_exportResults.ContainsKey(exportCameraInformation.Id))
            {
                mainExportResult = _exportResults[exportCameraInformation.Id];
                exportResults = new List<ExportResult>();
                exportResults.Add(mainExportResult);
            }

            // Get the export result associated with the CameraExportOptions related ExportOptions
            List<ExportResult> relatedExportResults = new List<ExportResult>();
            bool containsRelatedExportResults = false;
            // Every related device gets an entry; any without a stored result is reported as
            // succeeded at Info level.
            foreach (ExportDeviceInformation relatedExportDeviceInformation in exportCameraInformation.RelatedDeviceInformations)
            {
                if (_exportResults.ContainsKey(relatedExportDeviceInformation.Id))
                {
                    containsRelatedExportResults = true;
                    relatedExportResults.Add(_exportResults[relatedExportDeviceInformation.Id]);
                }
                else
                {
                    // create a new export result for devices (eg mic) without direct camera relation
                    ExportResult exportResult = new ExportResult(relatedExportDeviceInformation.Device.DeviceId);
                    exportResult.TimeInterval = new TimeInterval(relatedExportDeviceInformation.StartTime, relatedExportDeviceInformation.EndTime);
                    exportResult.MessageLevel = MessageLevel.Info;
                    exportResult.Message = VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.Strings.Succeeded;
                    relatedExportResults.Add(exportResult);
                }
            }

            // Add the related export results to the main export result if export data exists for the camera
            if (mainExportResult != null || containsRelatedExportResults)
            {
                // ready for export
                if (exportCameraInformation.ContainsData)
                {
                    // prereq requiring camera data - ensure main result exist and add all related
                    if (mainExportResult == null)
                    {
                        // A success entry is made up for the camera when only its related devices
                        // stored results, so they have a parent to attach to.
                        mainExportResult = new ExportResult(exportCameraInformation.Device.DeviceId);
                        mainExportResult.Message = VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.Strings.Succeeded;
                        mainExportResult.MessageLevel = MessageLevel.Info;
                        if (exportResults == null)
                        {
                            exportResults = new List<ExportResult>();
                        }
                        exportResults.Add(mainExportResult);
                    }
                    // attach devices related export results
                    mainExportResult.RelatedDevicesExportResult = relatedExportResults;
                }
            }

            return exportResults;
        }
        
        internal void Clear()
        {
            _exportResults.Clear();
        }
    }
}
