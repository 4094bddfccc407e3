/*
 * Request for LookupLicensePlates carrying an array of license plates rather than the single plate
 * LookupLicensePlate takes; ExtensionData keeps unrecognized members through a round trip.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://vendor.example/2/LPRCommand")]
    public class LookupLicensePlatesParams : IExtensibleDataObject
    {
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public LicensePlate[] LicensePlates { get; set; }

        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
