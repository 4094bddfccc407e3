using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Set Access control unit position parameters
    /// </summary>
    [DataContract(Name = "SetAccessControlUnitPositionParams", Namespace = "urn:example-vendor")]
    public class SetAccessControlUnitPositionParams : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System Id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// AccessControlUnit Id.
        /// </summary>
        [DataMember]
        public Guid AccessControlUnitId { get; set; }

        /// <summary>
        /// Position latitude
        /// </summary>
        [DataMember]
        public double Latitude { get; set; }

        /// <summary>
        /// Position longitude
        /// </summary>
        [DataMember]
        public double Longitude { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Latitude and Longitude are plain doubles with no range check here.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
