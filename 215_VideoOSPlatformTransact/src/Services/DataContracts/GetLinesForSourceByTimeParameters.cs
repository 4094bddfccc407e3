using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Parameters to get lines for a source by time.
    /// </summary>
    public class GetLinesForSourceByTimeParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the id of the source to get lines from.
        /// </summary>
        [DataMember]
        public Guid SourceId { get; set; }

        /// <summary>
        /// Gets or sets the UTC time.
        /// </summary>
        /// <value>The UTC time.</value>
        [DataMember]
        public DateTime UtcTime { get; set; }

        /// <summary>
        /// Gets or sets the index of the first line to get.
        /// </summary>
        [DataMember]
        public int CountBefore { get; set; }

        /// <summary>
        /// Gets or sets the index of the last line to get.
        /// </summary>
        [DataMember]
        public int CountAfter { get; set; }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>The extension data object.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
