/*
 * Reply listing info for each matching transaction: its created time and its end time, which is
 * null while the transaction is still open.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class GetTransactionsInfoResult : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the transaction information.
        /// </summary>
        /// <value>The transaction information.</value>
        [DataMember]
        public IEnumerable<TransactionInfo> TransactionInformation { get; set; }

        /// <summary>
        /// Keeps any reply elements this contract does not declare; it is not itself a DataMember.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
