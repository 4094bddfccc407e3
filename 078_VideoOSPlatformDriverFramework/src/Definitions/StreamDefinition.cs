using System.Collections.Generic;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Base class used to define the various streams that will be discovered.
    /// The stream type is defined in the class. 
    /// </summary>
    public sealed class StreamDefinition
    {
        /// <summary>
        /// Display name of the streaming channel
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Identifier for the stream set by the driver implementation
        /// </summary>
        public string ReferenceId { get; set; }

        /// <summary>
        /// Settings for the stream set by driver, can be requested from the driver client
        /// </summary>
        public IDictionary<string, string> Settings { get; set; }

        /// <summary>
        /// Types of metadata included in this stream
        /// </summary>
        public ICollection<MetadataTypeDefinition> MetadataTypes { get; set; }

        /// <summary>
        /// Specifies if a stream is supported for remote playback.
        /// </summary>
        public bool RemotePlaybackSupport { get; set; }
    }
}
