/*
 * Reply to an extended line query: a sequence of ExtendedTransactionLine objects, each carrying
 * its transaction, its source and its related camera ids.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class GetExtendedTransactionLinesResult : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the transaction lines.
        /// </summary>
        /// <value>The transaction lines.</value>
        [DataMember]
        public IEnumerable<ExtendedTransactionLine> TransactionLines { get; set; }

        /// <summary>
        /// Keeps any reply elements this contract does not declare; it is not itself a DataMember.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
