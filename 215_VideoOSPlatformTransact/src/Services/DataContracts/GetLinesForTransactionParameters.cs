using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Get Lines for a transaction
    /// </summary>
    public class GetLinesForTransactionParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the id of the transaction to get lines from.
        /// </summary>
        [DataMember]
        public long TransactionId { get; set; }

        /// <summary>
        /// Gets or sets the id of the source the transaction belongs to.
        /// </summary>
        [DataMember]
        public Guid SourceId { get; set; }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>The extension data object.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
