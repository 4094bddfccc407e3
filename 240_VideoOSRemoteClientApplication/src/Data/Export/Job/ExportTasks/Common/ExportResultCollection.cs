namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
    using VideoOS.Platform.Util;

    /// <summary>
    /// Holds at most one result per ExportDeviceInformation.Id. Adding again for the same id
    /// replaces the earlier result.
    /// </summary>
    public class ExportResultCollection : IExportResultCollection {
        private readonly Dictionary<Guid, ExportResult> _exportResults;

        public bool HasErrors =>
            _exportResults.Values.Any(m => m.MessageLevel == MessageLevel.Error);
        public bool HasErrorsOrWarningsOrImportantInfo =>
            _exportResults.Values.Any(m => m.MessageLevel == MessageLevel.Error || m.MessageLevel == MessageLevel.Warning ||  m.MessageLevel == MessageLevel.ImportantInfo);

        public List<ExportResult> this[ExportDeviceInformation eci] => GetExportResults(eci);
        public int Count => _exportResults.Count;

        public ExportResultCollection() {
            _exportResults = new Dictionary<Guid, ExportResult>();
        }

        /// <summary>
        /// Update the message for the given device unless it already holds an error.
        /// </summary>
        public void Update(ExportDeviceInformation exportDeviceInformation, string message, MessageLevel messageLevel) {
            // A device with no entry is left without one, because Update never adds.
            foreach (var kvp in _exportResults) {
                var exportResult = kvp.Value;

                if (kvp.Key == exportDeviceInformation.Id && !exportResult.MessageLevel.Equals(MessageLevel.Error)) {
                    exportResult.Message = message;
                    exportResult.MessageLevel = messageLevel;
                    break;
                }
            }
        }

        /// <summary>
        /// Update the messages for all export results.
        /// </summary>
        public void UpdateAll(string message, MessageLevel messageLevel) {
            // Overwrites every result, including those that hold an error.
            var exportResultCollection = from exportResult in _exportResults
                                         select exportResult.Value;

            foreach (var eri in exportResultCollection) {
                eri.Message = message;
                eri.MessageLevel = messageLevel;
            }
        }

        public void Add(ExportDeviceInformation exportDeviceInformation, string message, MessageLevel messageLevel) {
	        var exportResult = new ExportResult(exportDeviceInformation.Device.DeviceId) {
		        TimeInterval = new TimeInterval(exportDeviceInformation.StartTime, exportDeviceInformation.EndTime),
		        Message = message,
		        MessageLevel = messageLevel
	        };
	        // Stored under the information's Id, while the result itself carries Device.DeviceId.
	        // Lookups go by Id.
	        _exportResults[exportDeviceInformation.Id] = exportResult;
        }

        /// <summary>
        /// Returns null when the device has no stored result, unless the device contains data and
        /// at least one related device has a stored result. Otherwise returns a one-element list.
        /// </summary>
        private List<ExportResult> GetExportResults(ExportDeviceInformation exportCameraInformation) {
	        List<ExportResult> exportResults = null;
	        ExportResult exportResult = null;
	        if (_exportResults.ContainsKey(exportCameraInformation.Id))
	        {
		        exportResult = _exportResults[exportCameraInformation.Id];
		        exportResults = [exportResult];
	        }

	        var relatedExportResults = new List<ExportResult>();
	        var hasRelatedDevicesExportResult = false;

	        // Placeholders for related devices that have no stored result do not set
	        // hasRelatedDevicesExportResult. Placeholders alone therefore never create a result
	        // for the device.
	        foreach (var exportDeviceInformation in exportCameraInformation.RelatedDeviceInformations) {
		        if (_exportResults.ContainsKey(exportDeviceInformation.Id)) {
			        hasRelatedDevicesExportResult = true;
			        relatedExportResults.Add(_exportResults[exportDeviceInformation.Id]);
		        } else {
			        // If the related device has no sequences, there will be no information in _exportResults. Therefore add succeeded message.
			        ExportResult exportResultForNoData = new(exportDeviceInformation.Device.DeviceId) {
				        TimeInterval = new TimeInterval(exportDeviceInformation.StartTime, exportDeviceInformation.EndTime),
				        MessageLevel = MessageLevel.Info,
				        Message = Strings.Succeeded
			        };

			        relatedExportResults.Add(exportResultForNoData);
		        }
	        }

	        // Is an ExportResult for the requested camera? Does it have any "relatedExportResults"?
	        // If both of these are true, we need to set "relatedExportResults.Add" anyway this is the camera with related cameras.
	        if ((exportResult != null || hasRelatedDevicesExportResult) && exportCameraInformation.ContainsData) {
		        // Create an ExportResult for the exportCameraInformation if it does not exist. This can happen if there is no data.
		        if (exportResult == null) {
			        // This made-up result has no TimeInterval, unlike the results built in Add.
			        exportResult = new ExportResult(exportCameraInformation.Device.DeviceId)
			        {
				        Message = Strings.Succeeded,
				        MessageLevel = MessageLevel.Info
			        };

			        exportResults ??= [];
			        exportResults.Add(exportResult);
		        }

		        // Related results are attached only when the device itself contains data.
		        // Otherwise they are built and then discarded.
		        exportResult.RelatedDevicesExportResult = relatedExportResults;
	        }

	        return exportResults;
        }

        internal void Clear()
        {
            _exportResults.Clear();
        }
    }
}
