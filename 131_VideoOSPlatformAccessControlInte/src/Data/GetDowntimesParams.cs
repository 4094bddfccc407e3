using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Get downtimes parameters
    /// </summary>
    [DataContract(Name = "GetDowntimesParams", Namespace = "urn:example-vendor")]
    public class GetDowntimesParams : IExtensibleDataObject
    {
        /// <summary>
        /// Id of access control units
        /// </summary>
        [DataMember]
        public Guid[] Ids { get; set; }

        /// <summary>
        /// Start of period
        /// </summary>
        [DataMember]
        public DateTime Start { get; set; }

        /// <summary>
        /// End of period
        /// </summary>
        [DataMember]
        public DateTime End { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Nothing here checks that Start is before End or that their DateTimeKind values match.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
