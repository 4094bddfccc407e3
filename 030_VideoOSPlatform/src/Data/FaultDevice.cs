using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Class which contains information about devices in need of reinitialisation to work correctly
    /// </summary>
    [Serializable]
    [DataContract(Name = "FaultDevice", Namespace = "urn:sample-vendor")]
    public class FaultDevice 
    {
        /// <summary>
        /// The FQID for the device in error
        /// </summary>
        [DataMember]
        public FQID FQID { get; set; }

        /// <summary>
        /// The error code containing the reason for the error
        /// </summary>
        [DataMember]
        public int ErrorCode { get; set; }

        /// <summary>
        /// Text containing educational information about the error
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
