/*
 * Describes one export output file: the owner that produced it, its file name, and the time span
 * it covers.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common {
    using System;

    public class ExportFileDetail {
        public ExportFileOwner Owner { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// DateTime.MinValue means the start or end time has not been set.
        /// </summary>
        public DateTime StartTime { get; set; } = DateTime.MinValue;

        public DateTime EndTime { get; set; } = DateTime.MinValue;
    }
}
