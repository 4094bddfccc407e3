/*
 * One property value of a plate, stored as a string and placed by ColumnIndex rather than by name.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class LicensePlateProperty : IExtensibleDataObject
    {
        [DataMember]
        public int ColumnIndex { get; set; }

        [DataMember]
        public string Value { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
