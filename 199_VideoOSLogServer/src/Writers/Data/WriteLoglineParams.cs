using System;
using System.Collections.Generic;

namespace VideoOS.LogServer.Writers.Data
{
    using WebService.DataContracts;

    /// <summary>
    /// Params class for WriteLoglineAsync method.
    /// </summary>
    internal struct WriteLoglineParams
    {
        /// <summary>
        /// Gets or sets Id for logline message.
        /// </summary>
        public Guid MessageId { get; set; }

        /// <summary>
        /// Gets or sets Timestamp of when the log entry was logged.
        /// </summary>
        public DateTime ClientTimestamp { get; set; }

        /// <summary>
        /// Gets or sets source for logline message.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets user for logline message.
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Gets or sets user location for logline message.
        /// </summary>
        public string UserLocation { get; set; }

        /// <summary>
        /// Gets or sets event-name for logline message.
        /// </summary>
        public string RuleName { get; set; }

        /// <summary>
        /// Gets or sets service name for logline message.
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// Gets or sets event type for logline message.
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Gets or sets permission type for logline message.
        /// </summary>
        public PermissionType PermissionType { get; set; }

        /// <summary>
        /// Gets or sets log level for logline message.
        /// </summary>
        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// Gets or sets parameters for logline message.
        /// </summary>
        public IDictionary<string, string> Parameters { get; set; }
    }
}
