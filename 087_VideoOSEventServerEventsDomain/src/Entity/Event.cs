/*
 * Plain data holder for one event: its source identifier and name, type, message, timestamp, local
 * and global ids, an untyped payload and a tag.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.EventServer.Events.Domain.Entity
{
    public class Event
    {
        public FQID EventSource { get; set; }

        public string EventSourceName { get; set; }

        public EventType EventType { get; set; }

        public string Message { get; set; }

        public DateTime Timestamp { get; set; }

        public int LocalId { get; set; }

        public Guid Id { get; set; }

        public object Data { get; set; }
        
        public string Tag { get; set; }
    }
}
