using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// Encapsulates the results of an export.
    /// </summary>
    internal class ExportResult
    {
        /// <summary>
        /// Outcome of exporting one device over one time interval; device-independent results use
        /// Guid.Empty as the device ID.
        /// </summary>
        private string _message;

        /// <summary>
        /// Gets or sets the level of the message.
        /// </summary>
        /// <value>The level of the message.</value>
        public MessageLevel MessageLevel { get; set; }

        /// <summary>
        /// Gets or sets the time interval that corresponds to the result.
        /// </summary>
        /// <value>The time interval.</value>
        public TimeInterval TimeInterval { get; set; }

        /// <summary>
        /// Gets or sets the related devices export result.
        /// </summary>
        /// <value>The related devices export result.</value>
        public List<ExportResult> RelatedDevicesExportResult { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the device for which export was performed.
        /// </summary>
        /// <value>The ID of the device for which export was performed.</value>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportResult"/> class.
        /// </summary>
        /// <param name="deviceId">Then ID of the device.</param>
        public ExportResult(Guid deviceId)
        {
            // The device ID is fixed at construction; every other property can be changed
            // afterwards.
            DeviceId = deviceId;
        }
    }
}
