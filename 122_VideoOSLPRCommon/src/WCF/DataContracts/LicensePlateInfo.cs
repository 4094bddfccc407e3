/*
 * Data contract pairing a LicensePlate with its property values; each value carries a ColumnIndex,
 * the same field that LicensePlatePropertyDefinition declares.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class LicensePlateInfo : IExtensibleDataObject
    {
        [DataMember]
        public LicensePlate LicensePlate { get; set; }

        /// <summary>
        /// Values are sorted by ColumnIndex
        /// </summary>
        [DataMember]
        public LicensePlateProperty[] Properties { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
