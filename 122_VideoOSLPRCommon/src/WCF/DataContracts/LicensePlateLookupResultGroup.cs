/*
 * Pairs a full LicensePlateList with the LicensePlateInfo entries that go with it, each entry
 * being a plate with its property values.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class LicensePlateLookupResultGroup : IExtensibleDataObject
    {
        [DataMember]
        public LicensePlateList LicensePlateList { get; set; }

        [DataMember]
        public LicensePlateInfo[] LicensePlateInfos { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
