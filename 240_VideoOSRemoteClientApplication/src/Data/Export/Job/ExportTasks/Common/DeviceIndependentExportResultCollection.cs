/*
 * Collects export messages that are not tied to any device in a plain list. Each entry gets an
 * empty Guid as its device id, and the error properties scan the whole list on every read.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common {
    using System;
    using System.Collections.Generic;
    using System.Linq;

	using VideoOS.Platform.Util;

	public class DeviceIndependentExportResultCollection {
        private readonly List<ExportResult> _exportResults;

        /// <summary>
        /// Returns the live list, so callers that add or remove items change this collection
        /// directly.
        /// </summary>
        public List<ExportResult> ExportResults => _exportResults;

        /// <summary>
        /// True once any entry is at Error level. Warning entries count neither here nor in
        /// HasErrorsOrImportantInfo.
        /// </summary>
        public bool HasErrors =>
            _exportResults.Any(m => m.MessageLevel == MessageLevel.Error);

        public bool HasErrorsOrImportantInfo =>
            _exportResults.Any(m => m.MessageLevel == MessageLevel.Error || m.MessageLevel == MessageLevel.ImportantInfo);

        public int Count => _exportResults.Count;

        public DeviceIndependentExportResultCollection() {
            _exportResults = new List<ExportResult>();
        }

        public void Add(string message, MessageLevel messageLevel) {
            // Guid.Empty marks the result as belonging to no device. Repeated identical messages
            // are kept as separate entries.
            var exportResult = new ExportResult(Guid.Empty) {
                Message = message,
                MessageLevel = messageLevel
            };

            _exportResults.Add(exportResult);
        }

        internal void Clear()
        {
            _exportResults.Clear();
        }
    }
}
