/*
 * Data contract for one plate: its registration number together with a MatchListItemType value,
 * plus ExtensionData for undeclared members.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class LicensePlate : IExtensibleDataObject
    {
        [DataMember]
        public string RegistrationNumber { get; set; }

        [DataMember]
        public MatchListItemType MatchListItemType { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
