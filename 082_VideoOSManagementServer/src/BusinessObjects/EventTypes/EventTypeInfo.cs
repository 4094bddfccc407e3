using System;

namespace VideoOS.Management.Server.BusinessObjects.EventTypes
{
    /// <summary>
    /// Contains information about an event type.
    /// </summary>
    public class EventTypeInfo
    {
        /// <summary>
        /// Gets or sets the time of the last modification.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets IDEventType
        /// </summary>
        public Guid IDEventType { get; set; }

        /// <summary>
        /// The event type's definition, stored as text.
        /// </summary>
        public string Definition { get; set; }

        public string GeneratorType { get; set; }

        /// <summary>
        /// Identifies the generator that raises this event type.
        /// </summary>
        public Guid IDGenerator { get; set; }

        /// <summary>
        /// True for event types supplied by the system rather than created by users.
        /// </summary>
        public bool BuiltIn { get; set; }

        public string Name { get; set; }

        public string GeneratorSubType { get; set; }
    }
}
