using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Data.Export;
using TimeInterval = VideoOS.Platform.Util.TimeInterval;

namespace VideoOS.RemoteClient.Application.Managers.Export
{
    /// <summary>
    /// <see cref="ExportSettings"/> and <see cref="TimeInterval"/> along with status for result of an add to export operation that tracks the status
    /// of multiple items to export
    /// </summary>
    public class AddToExportResult
    {
        /// <summary>
        /// Status of the add to export opreration
        /// </summary>
        public AddToExportStatus Status;

        /// <summary>
        /// Component to export
        /// </summary>
        public ExportSettings Item;

        /// <summary>
        /// Interval of time for the item to export
        /// </summary>
        public TimeInterval Interval;
    }
}
