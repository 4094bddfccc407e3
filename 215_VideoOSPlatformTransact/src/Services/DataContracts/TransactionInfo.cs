using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Describes when a transaction was created and, once it has ended, when it ended.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class TransactionInfo : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the created timestamp.
        /// </summary>
        /// <value>The created timestamp.</value>
        [DataMember]
        public DateTime CreatedTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the ended timestamp; null if the transaction has not ended.
        /// </summary>
        [DataMember]
        public DateTime? EndedTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the extension data, not in use.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
