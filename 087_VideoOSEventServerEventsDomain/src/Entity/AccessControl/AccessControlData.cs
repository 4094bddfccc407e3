using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Events.Domain.Entity.AccessControl
{
    /// <summary>
    /// Container for access control event data.
    /// </summary>    
    public class AccessControlData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlData"/> class.
        /// </summary>
        public AccessControlData()
        { }

        /// <summary>
        /// The accesscontrol system identifier.
        /// </summary>
        [JsonProperty("system", Required = Required.Default)]
        public Guid? System { get; set; }

        /// <summary>
        /// A string identification by the access control system.
        /// </summary>
        [JsonProperty("id", Required = Required.Default)]
        public string Id { get; set; }
        
        /// <summary>
        /// The event type defined by the access control system.
        /// </summary>
        [JsonProperty("eventType", Required = Required.Default)]
        public Guid? EventType { get; set; }

        /// <summary>
        /// Property key for the source (access point)
        /// </summary>
        [JsonProperty("source", Required = Required.Default)]
        public Guid? Source { get; set; }

        /// <summary>
        /// The source type id.
        /// </summary>
        [JsonProperty("sourceType", Required = Required.Default)]
        public Guid? SourceType { get; set; }

        /// <summary>
        /// Credential holder(s)
        /// </summary>
        [JsonProperty("credentialHolders", Required = Required.Default)]
        public string[] CredentialHolders { get; set; }

        /// <summary>
        /// Access control system elements, doors or children of the accesse point
        /// </summary>
        [JsonProperty("elements", Required = Required.Default)]
        public Guid[] Elements { get; set; }

        /// <summary>
        /// Categories
        /// </summary>
        [JsonProperty("categories", Required = Required.Default)]
        public Guid[] Categories { get; set; }

        /// <summary>
        /// Surveillance items
        /// </summary>
        [JsonProperty("surveillanceItems", Required = Required.Default)]
        public string[] SurveillanceItems { get; set; }

        /// <summary>
        /// The reason for the event
        /// </summary>
        [JsonProperty("reason", Required = Required.Default)]
        public string Reason { get; set; }

        /// <summary>
        /// The properties for the event, where the configuration source has been mapped
        /// </summary>
        [JsonProperty("properties", Required = Required.Default)]
        public Dictionary<string, string> Properties { get; set; }
    }
}
