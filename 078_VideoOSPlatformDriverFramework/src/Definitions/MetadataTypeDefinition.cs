using System;
using System.Collections.Generic;
using VideoOS.Platform.DriverFramework.Data;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Specifies a  type of data that is supported
    /// </summary>
    public sealed class MetadataTypeDefinition
    {
        /// <summary>
        /// Display name of the type, either "DisplayName or DisplayNameId must be specified, if DisplayName is empty DisplayNameId will be used.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Identifier which is used to get display name from partner provided RESX, either "DisplayName or DisplayNameId must be specified, if DisplayName is empty DisplayNameId will be used."
        /// </summary>
        public Guid DisplayNameId { get; set; }

        /// <summary>
        /// How long should data_descriptions with this metadata type be valid after receiving them
        /// </summary>
        public TimeSpan ValidTime { get; set; }

        /// <summary>
        /// Id of a metadata type. Must match the type specified in the <see cref="BaseDataHeader"/>
        /// for this type when the data is sent to the driver.
        /// </summary>
        public Guid MetadataType { get; set; }

        /// <summary>
        /// Specific user options for this metadata
        /// </summary>
        public IDictionary<string, string> Settings { get; set; } = new Dictionary<string, string>();
    }
}
