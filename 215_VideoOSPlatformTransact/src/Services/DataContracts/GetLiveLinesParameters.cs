using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Polls a live session for new lines. Timeout bounds how long the call may wait for lines to
    /// arrive.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class GetLiveLinesParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        /// <value>The timeout.</value>
        [DataMember]
        public TimeSpan Timeout { get; set; }

        /// <summary>
        /// Gets or sets the not in use.
        /// </summary>
        /// <value>The not in use.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
