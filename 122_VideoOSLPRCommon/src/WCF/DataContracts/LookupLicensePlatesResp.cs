/*
 * Response for LookupLicensePlates that pairs license plates with license plate lists through an
 * array of Tuple<LicensePlate, LicensePlateList>, so one plate can appear in several pairs.
 * ExtensionData keeps unrecognized members.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://vendor.example/2/LPRCommand")]
    public class LookupLicensePlatesResp : IExtensibleDataObject
    {
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public Tuple<LicensePlate, LicensePlateList>[] LicensePlateListMatches { get; set; }

        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
