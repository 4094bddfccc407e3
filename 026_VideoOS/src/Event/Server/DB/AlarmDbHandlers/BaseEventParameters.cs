using System;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    /// <summary>
    /// Base event parameters entity
    /// </summary>
    internal class BaseEventParameters
    {
        /// <summary>
        /// Event id.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Event name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Event time stamp.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Event type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Event message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Event message id.
        /// </summary>
        public Guid MessageId { get; set; }

        /// <summary>
        /// Event custom tag.
        /// </summary>
        public string CustomTag { get; set; }

        /// <summary>
        /// Event expire time.
        /// </summary>
        public DateTime ExpireTime { get; set; }

        /// <summary>
        /// Event source name.
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// Id of the event source.
        /// See also <see cref="EventWriteResponse" />.
        /// </summary>
        public Guid ObjectId { get; set; }

        /// <summary>
        /// The GUID of the attached camera.
        /// </summary>
        public Guid CameraId { get; set; }
    }
}
