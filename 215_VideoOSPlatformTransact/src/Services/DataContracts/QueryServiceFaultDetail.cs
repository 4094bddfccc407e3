/*
 * Data contract for a query fault, carrying only a numeric error code.
 */
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class QueryServiceFaultDetail : IExtensibleDataObject
    {
        [DataMember]
        public int ErrorCode { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
