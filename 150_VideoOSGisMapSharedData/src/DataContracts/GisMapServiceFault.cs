/*
 * Error payload with a description, a reason and a list of key/value details, written with plain
 * [DataMember]s; ExtensionData keeps any members this contract does not declare across a round
 * trip.
 */
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name="GisMapServiceFault", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GisMapServiceFault : IExtensibleDataObject
    {
        [DataMember]
        public string ErrorDescription { get; set; }
        [DataMember]
        public string ErrorReason { get; set; }
        [DataMember] 
        public GisMapServiceFaultData[] Data { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }


        public GisMapServiceFault()
        {
        }
    }
}
