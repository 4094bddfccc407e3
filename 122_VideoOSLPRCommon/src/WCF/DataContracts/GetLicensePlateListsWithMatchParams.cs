/*
 * Request holding the one license plate for GetLicensePlateListsWithMatch; ExtensionData preserves
 * members the serializer does not recognize, so they survive a round trip.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://vendor.example/2/LPRCommand")]
    public class GetLicensePlateListsWithMatchParams : IExtensibleDataObject
    {
        [DataMember]
        public LicensePlate LicensePlate { get; set; }

        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
