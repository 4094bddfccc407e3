/*
 * Carries the outcome message and level of one device's export, along with optional results for
 * related devices and the exported time span.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common {
    using System;
    using System.Collections.Generic;

    using Platform.Util;

    public class ExportResult {
        private string _message;

        /// <summary>
        /// Set once, by the constructor. Results not tied to a device use Guid.Empty.
        /// </summary>
        public Guid DeviceId { get; private set; }

        public string Message {
            get => _message;
            set => _message = value;
        }

        public MessageLevel MessageLevel { get; set; }

        /// <summary>
        /// Stays null unless a caller attaches related results.
        /// </summary>
        public List<ExportResult> RelatedDevicesExportResult { get; set; }

	    public TimeInterval TimeInterval { get; set; }

	    public ExportResult(Guid deviceId) {
            DeviceId = deviceId;
        }
    }
}
