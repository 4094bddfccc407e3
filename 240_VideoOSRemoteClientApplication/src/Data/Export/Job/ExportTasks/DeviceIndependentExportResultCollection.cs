using System.Collections.Generic;
using VideoOS.Platform;
using System;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// Collects export messages not tied to any device, in the order they were added; duplicates
    /// are kept.
    /// </summary>
    internal class DeviceIndependentExportResultCollection
    {
        private List<ExportResult> _exportResults;

        /// <summary>
        /// Returns the live internal list, so callers that change it also change this collection.
        /// </summary>
        public List<ExportResult> ExportResults
        {
            get { return _exportResults; }
        }

        /// <summary>
        /// Gets a value indicating whether this collection has errors.
        /// </summary>
        /// <value><c>true</c> if it has errors; otherwise, <c>false</c>.</value>
        public bool HasErrors
        {
            get
            {
                foreach (ExportResult exportResult in _exportResults)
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
                foreach (ExportResult exportResult in _exportResults)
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
        /// Gets a value indicating how many export results exist in this collection.
        /// </summary>
        /// <value>The number of export results.</value>
        public int Count
        {
            get { return _exportResults.Count; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceIndependentExportResultCollection"/> class.
        /// </summary>
        public DeviceIndependentExportResultCollection()
        {
            _exportResults = new List<ExportResult>();
        }

        public void Add(string message, MessageLevel messageLevel)
        {
            // Guid.Empty marks the result as not belonging to a device; no time interval is set,
            // so TimeInterval stays null.
            ExportResult exportResult = new ExportResult(Guid.Empty);
            exportResult.Message = message;
            exportResult.MessageLevel = messageLevel;
            _exportResults.Add(exportResult);
        }
        
        internal void Clear()
        {
            _exportResults.Clear();
        }
    }

}
