/*
 * Request for LookupLicensePlate carrying one license plate as its only serialized member, with
 * ExtensionData holding unrecognized members.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://vendor.example/2/LPRCommand")]
    public class LookupLicensePlateParams : IExtensibleDataObject
    {
        [DataMember]
        public LicensePlate LicensePlate { get; set; }

        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
