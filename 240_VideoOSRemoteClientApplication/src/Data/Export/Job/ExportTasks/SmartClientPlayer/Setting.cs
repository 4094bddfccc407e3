/*
 * Holds one device's settings, the export's start and end times and the result-reporting identity,
 * all passed into a smart-client-player Exporter.
 */
using System;
using VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder;
using VideoOS.RemoteClient.Application.Utility.ExtensionMethods;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer
{
    internal class Setting
    {
        public ExportSettings ExportSettings { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public ExportDeviceInformation ExportDeviceInformation { get; set; }
    }
}
