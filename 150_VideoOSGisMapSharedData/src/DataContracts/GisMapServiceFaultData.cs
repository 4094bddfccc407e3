/*
 * One key/value string pair of fault detail, held in GisMapServiceFault.Data; plain [DataMember]s,
 * with ExtensionData keeping members this contract does not declare.
 */
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name="GisMapServiceFaultData", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GisMapServiceFaultData : IExtensibleDataObject
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Value { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }


        public GisMapServiceFaultData()
        {
        }
    }
}
