/*
 * Groups plates under the id of one list. ListId holds only the Guid, whereas
 * LicensePlateLookupResultGroup carries the whole LicensePlateList.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class LicensePlateLookupGroup : IExtensibleDataObject
    {
        [DataMember]
        public Guid ListId { get; set; }

        [DataMember]
        public LicensePlate[] LicensePlates { get; set; } 

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
