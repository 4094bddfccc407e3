using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Parameters to get lines for a source by line id.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ByLine", Justification = "Not used as a single word here")]
    public class GetLinesForSourceByLineIdParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the id of the source to get lines from.
        /// </summary>
        [DataMember]
        public Guid SourceId { get; set; }

        /// <summary>
        /// Gets or sets the zero-based index of the first line (in descending order) to get.
        /// Use -1 if lines should be counted from the last line of the source.
        /// </summary>
        [DataMember]
        public long LineId { get; set; }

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
