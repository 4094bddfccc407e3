using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Common.ConfigRestApi.Client
{
    /// <summary>
    /// An event type of the configuration REST API.
    /// </summary>
    public class EventTypes
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public DateTimeOffset? LastModified { get; set; }

        /// <summary>
        /// Who generates events of this type, for example "External" or "DRARIVELDevice".
        /// </summary>
        public string GeneratorType { get; set; }

        /// <summary>
        /// For example "UserDefined" or "System".
        /// </summary>
        public string GeneratorSubtype { get; set; }

        /// <summary>
        /// The id of the state group the event type belongs to, empty when it belongs to none.
        /// </summary>
        public string StateGroupId { get; set; }

        /// <summary>
        /// The kinds of sources that can fire events of this type.
        /// </summary>
        public string[] SourceArray { get; set; }
    }

    /// <summary>
    /// The event types that one read returns.
    /// </summary>
    public class EventTypesArray
    {
        public EventTypes[] Array { get; set; }
    }

    /// <summary>
    /// An analytics event definition of the configuration REST API.
    /// </summary>
    public class AnalyticsEvents
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public DateTimeOffset? LastModified { get; set; }

        public string[] SourceArray { get; set; }
    }

    /// <summary>
    /// An event type group of the configuration REST API.
    /// </summary>
    public class EventTypeGroups
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The ids of the event types in the group.
        /// </summary>
        public IEnumerable<Guid> EventTypesRefIds { get; set; }
    }

    /// <summary>
    /// A hardware of the configuration REST API, under its recording server.
    /// </summary>
    public class Hardware
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Relations Relations { get; set; }
    }

    /// <summary>
    /// The hardware that one read returns.
    /// </summary>
    public class HardwareArray
    {
        public Hardware[] Array { get; set; }
    }

    /// <summary>
    /// The relations of a configuration item: its parent.
    /// </summary>
    public class Relations
    {
        public Relation Parent { get; set; }
    }

    /// <summary>
    /// A related configuration item: its resource type (for example "recordingServers") and id.
    /// </summary>
    public class Relation
    {
        public string Type { get; set; }

        public Guid Id { get; set; }
    }
}
