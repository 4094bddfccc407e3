/*
 * Property bag of the fields shared by events: identity, name, type, timing, message, tag, source,
 * object and camera.
 */
using System;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    public class BaseEventParameters
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public DateTime Timestamp { get; set; }
        public string Type { get; set; }
        public string Message { get; set; }
        public Guid MessageId { get; set; }
        public string CustomTag { get; set; }
        public DateTime ExpireTime { get; set; }
        public string SourceName { get; set; }
        public Guid ObjectId { get; set; }
        public Guid CameraId { get; set; }
    }
}
