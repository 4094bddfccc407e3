using System;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer
{
    /// <summary>
    /// Config for a single device
    /// </summary>
    public class SmartClientPlayerSetting
    {
        /// <summary>
        /// The settings for a export container
        /// </summary>
        public ExportSettings ExportSettings { get; set; }

        /// <summary>
        /// Gets or sets the start time of the interval to export.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the end time of the interval to export.
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// The export information of the device that relates to this Setting
        /// </summary>
        public ExportDeviceInformation ExportDeviceInformation { get; set; }
    }
}
