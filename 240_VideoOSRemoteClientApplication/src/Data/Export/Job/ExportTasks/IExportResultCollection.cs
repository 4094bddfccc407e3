using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// The results of one export format, by device; implemented by <see cref="Common.ExportResultCollection"/>.
    /// </summary>
    public interface IExportResultCollection
    {
        List<ExportResult> this[ExportDeviceInformation eci] { get; }
    }
}
