/*
 * Names one property column. ColumnIndex and DisplayOrder are separate fields, so the order in
 * which columns are shown can differ from their index.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class LicensePlatePropertyDefinition : IExtensibleDataObject
    {
        [DataMember]
        public int ColumnIndex { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
