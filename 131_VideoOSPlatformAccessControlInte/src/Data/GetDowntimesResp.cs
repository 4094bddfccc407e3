using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "GetDowntimesResp"
    /// </summary>
    [DataContract(Name = "GetDowntimesResp", Namespace = "urn:calbevia-systems")]
    public class GetDowntimesResp: IExtensibleDataObject
    {
        /// <summary>
        /// List of access control downtime data
        /// </summary>
        [DataMember]
        public AccessControlDowntimeData[] DowntimeData { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
