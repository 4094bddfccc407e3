using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Opens a live session on one source. PrecedingLineCount sets how many earlier lines are
    /// returned with the result.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class StartLiveSessionParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the source id.
        /// </summary>
        /// <value>The source id.</value>
        [DataMember]
        public Guid SourceId { get; set; }

        /// <summary>
        /// Gets or sets the count of preceding lines to return
        /// </summary>
        [DataMember]
        public int PrecedingLineCount { get; set; }

        /// <summary>
        /// Gets or sets the not in use.
        /// </summary>
        /// <value>The not in use.</value>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
