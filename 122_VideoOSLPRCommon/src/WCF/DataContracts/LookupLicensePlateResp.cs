/*
 * Response for LookupLicensePlate holding an array of license plate lists as its only serialized
 * member; ExtensionData keeps members the serializer does not recognize so they are sent back
 * unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://vendor.example/2/LPRCommand")]
    public class LookupLicensePlateResp : IExtensibleDataObject
    {
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        [DataMember]
        public LicensePlateList[] LicensePlateLists { get; set; }

        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
