/*
 * Reply to a transaction line query, made of plain TransactionLine objects that hold no source or
 * camera ids.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class GetTransactionLinesResult : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the transaction lines.
        /// </summary>
        /// <value>The transaction lines.</value>
        [DataMember]
        public IEnumerable<TransactionLine> TransactionLines { get; set; }

        /// <summary>
        /// Keeps any reply elements this contract does not declare; it is not itself a DataMember.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
