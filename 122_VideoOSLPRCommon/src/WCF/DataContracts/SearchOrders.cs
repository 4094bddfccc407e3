/*
 * Wraps an array of SearchOrder so that a list of sort keys travels as one contract.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class SearchOrders : IExtensibleDataObject
    {
        [DataMember]
        public SearchOrder[] Orders { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
