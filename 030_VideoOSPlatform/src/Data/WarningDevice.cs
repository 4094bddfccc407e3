using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Class for transferring data about warnings for using video sources - e.g. from the GetGlobalCameraList method
    /// </summary>
    [Serializable]
    [DataContract(Name = "WarningDevice", Namespace = "urn:calbevia-systems")]
    public class WarningDevice
    {
        /// <summary>
        /// FQID of device with warning
        /// </summary>
        [DataMember]
        public FQID FQID
        {
            // Plain auto-properties so DataContract serialization can set them on deserialization;
            // FQID may be null until assigned.
            get;
            set;
        }

        /// <summary>
        /// Error code for warning
        /// </summary>
        [DataMember]
        public int ErrorCode
        {
            // No range is enforced; the value is carried through as given.
            get;
            set;
        }

        /// <summary>
        /// Message for warning
        /// </summary>
        [DataMember]
        public string Message
        {
            get;
            set;
        }
    }
}
