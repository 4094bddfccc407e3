/*
 * Response carrying an array of license plate lists, a Guid array of matched lists and a license
 * plate, each serialized as a DataMember. ExtensionData keeps members the serializer does not
 * recognize. The array properties stay arrays for web service use, as the suppression
 * justifications state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://vendor.example/2/LPRCommand")]
    public class GetLicensePlateListsWithMatchResp : IExtensibleDataObject
    {
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        [DataMember]
        public LicensePlateList[] LicensePlateLists { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "For web services if seems relevant to return as simple types as possible.")]
        public Guid[] MatchedLists { get; set; }

        [DataMember]
        public LicensePlate LicensePlate { get; set; }

        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
