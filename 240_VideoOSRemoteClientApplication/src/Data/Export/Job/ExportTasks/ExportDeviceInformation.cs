/*
 * Describes one device and time interval of an export: the requested interval, the bounds of the
 * recorded data found in it, whether any data exists, the related devices and the produced file
 * details.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.Platform.Util;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// This class is used a storage for handled device
    /// </summary>
    public class ExportDeviceInformation
    {
        public Guid Id { get; private set; }
        public Device Device { get; set; }
        public ExportSettings ExportSettings { get; set; }
        public bool ContainsData { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public TimeInterval TimeInterval { get; set; }

        public List<ExportDeviceInformation> RelatedDeviceInformations { get; set; }
        public List<ExportFileDetail> ExportFileDetails { get; } = new List<ExportFileDetail>();
        public ExportDeviceInformation()
        {
            // Each instance gets a fresh Guid, so two entries for the same device and interval
            // still have different Ids.
            Id = Guid.NewGuid();
            RelatedDeviceInformations = new List<ExportDeviceInformation>();
        }
    }
}
