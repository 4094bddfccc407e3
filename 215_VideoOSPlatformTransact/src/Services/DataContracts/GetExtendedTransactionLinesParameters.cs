using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Search request for lines across sources in a UTC time range, filtered by substring, paged by
    /// From and Count, and sorted by SortOrder.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class GetExtendedTransactionLinesParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the source ids.
        /// </summary>
        /// <value>The source ids.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [DataMember]
        public Guid[] SourceIds { get; set; }

        /// <summary>
        /// Gets or sets the UTC from.
        /// </summary>
        /// <value>The UTC from.</value>
        [DataMember]
        public DateTime UtcFrom { get; set; }

        /// <summary>
        /// Gets or sets the UTC to.
        /// </summary>
        /// <value>The UTC to.</value>
        [DataMember]
        public DateTime UtcTo { get; set; }

        /// <summary>
        /// Gets or sets the substring.
        /// </summary>
        /// <value>The substring.</value>
        [DataMember]
        public string Substring { get; set; }

        /// <summary>
        /// Gets or sets from.
        /// </summary>
        /// <value>From.</value>
        [DataMember]
        public int From { get; set; }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>The count.</value>
        [DataMember]
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the sort order. Accepted values are: "ascending" and "descending".
        /// </summary>
        /// <value>The sort order.</value>
        [DataMember]
        public string SortOrder { get; set; }

        /// <summary>
        /// Gets or sets the not in use.
        /// </summary>
        /// <value>The not in use.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
