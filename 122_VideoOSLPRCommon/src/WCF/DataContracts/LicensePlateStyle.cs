/*
 * Plate style contract whose Style property is computed and not serialized. It returns the alias
 * text when an alias is set and Code otherwise, so Code "A1" with no alias gives "A1".
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class LicensePlateStyle : IExtensibleDataObject
    {
        [DataMember]
        public string Code { get; set; }

        public string Style => LicensePlateStyleAlias == null ? Code : LicensePlateStyleAlias.Alias;

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public LicensePlateStyleAlias LicensePlateStyleAlias { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
