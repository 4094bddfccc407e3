/*
 * Data contract for an alias of a plate style: an integer id, and the alias text that
 * LicensePlateStyle.Style returns in place of Code.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class LicensePlateStyleAlias : IExtensibleDataObject
    {
        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public int PlateStyleAliasId { get; set; }

        [DataMember]
        public string Alias { get; set; }
    }
}
