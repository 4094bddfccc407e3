using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Returns the id for later polls and stops, together with the preceding lines requested.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class StartLiveSessionResult : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets or sets the preceding transaction lines, specified by StartLiveSessionParameters.PrecedingLineCount
        /// </summary>
        [DataMember]
        public IEnumerable<TransactionLine> TransactionLines { get; set; }

        /// <summary>
        /// Keeps members that this contract does not know about, so newer server data survives a
        /// round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
