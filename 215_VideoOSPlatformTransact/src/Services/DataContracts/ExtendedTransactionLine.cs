using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Represents a transaction line with additional information about transaction
    /// and transaction source.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class ExtendedTransactionLine : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the transaction id.
        /// </summary>
        /// <value>The transaction id.</value>
        [DataMember]
        public long TransactionId { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the transaction.
        /// </summary>
        /// <value>The transaction timestamp.</value>
        [DataMember]
        public DateTime TransactionTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the transaction source id.
        /// </summary>
        /// <value>The transaction source id.</value>
        [DataMember]
        public Guid Source { get; set; }

        /// <summary>
        /// Gets or sets the camera ids related for the line.
        /// </summary>
        /// <value>The camera ids.</value>
        [DataMember]
        public IEnumerable<Guid> CameraIds { get; set; }

        /// <summary>
        /// Gets or sets the line id.
        /// </summary>
        /// <value>The line id.</value>
        [DataMember]
        public long LineId { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the line.
        /// </summary>
        /// <value>The line timestamp.</value>
        [DataMember]
        public DateTime LineTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        /// <value>The content.</value>
        [DataMember]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the extension data, not in use.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
