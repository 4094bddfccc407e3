using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Asks for information about the transactions of one source between UtcFrom and UtcTo, given
    /// in UTC.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class GetTransactionsInfoParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the source id.
        /// </summary>
        /// <value>The source id.</value>
        [DataMember]
        public Guid SourceId { get; set; }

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
        /// Gets or sets the not in use.
        /// </summary>
        /// <value>The not in use.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
