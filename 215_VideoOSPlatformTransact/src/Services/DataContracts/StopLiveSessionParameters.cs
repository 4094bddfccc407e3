using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Ends the live session named by the id that StartLiveSessionResult returned.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class StopLiveSessionParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets or sets the not in use.
        /// </summary>
        /// <value>The not in use.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
