/*
 * Holds one hardware event as a source id, an event-type Guid and an optional string-to-string
 * metadata map.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    /// Represents a driver event that can occure on the driver's hardware.
    /// </summary>
    [Serializable]
    public class DriverEvent
    {
        public string SourceId { get; set; }

        public Guid EventType { get; set; }

        public Dictionary<string, string> Metadata { get; private set; }

        public DriverEvent() { }

        /// <summary>
        /// Chains with null metadata, so Metadata is null rather than empty and callers must check
        /// before reading it.
        /// </summary>
        public DriverEvent(string sourceId, Guid type) : this(sourceId, type, null) { }

        public DriverEvent(string sourceId, Guid type, Dictionary<string, string> metadata)
        {
            SourceId = sourceId;
            EventType = type;
            Metadata = metadata;
        }
    }
}
