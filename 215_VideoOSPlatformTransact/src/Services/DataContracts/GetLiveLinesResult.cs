using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Lines that arrived in the session since the previous poll.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class GetLiveLinesResult : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the transaction lines.
        /// </summary>
        /// <value>The transaction lines.</value>
        [DataMember]
        public IEnumerable<TransactionLine> TransactionLines { get; set; }

        /// <summary>
        /// Keeps unknown members so that newer server data survives a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
