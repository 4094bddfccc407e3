/*
 * One sort key: a target name plus a Direction; SearchOrders carries several of them.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class SearchOrder : IExtensibleDataObject
    {
        [DataMember]
        public string Target { get; set; }

        [DataMember]
        public Direction Direction { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
