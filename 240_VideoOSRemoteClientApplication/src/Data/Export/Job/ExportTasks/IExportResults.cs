/*
 * Where an export job's results are collected. There is one device-independent collection, a
 * general one, and one ExportResultCollection per output format (video clip, SmartClientPlayer,
 * merged video clip, still image), all get-only. ExportDeviceInformations is the one member a
 * caller can replace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using  VideoOS.RemoteClient.Application.Data.Offline;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// Implemented by <see cref="ExportJobData"/>.
    /// </summary>
    public interface IExportResults
    {
        /// <summary>
        /// Of a different type from the other result collections.
        /// </summary>
        DeviceIndependentExportResultCollection DeviceIndependentExportResultCollection { get; }

        ICollection<ExportDeviceInformation> ExportDeviceInformations { get; set; }

        ExportResultCollection GeneralExportResultCollection { get; }

        ExportResultCollection VideoClipExportResultCollection { get; }

        ExportResultCollection SmartClientPlayerExportResultCollection { get; }

        ExportResultCollection VideoClipMergedExportResultCollection { get; }

        ExportResultCollection StillImageExportResultCollection { get; }
    }
}
