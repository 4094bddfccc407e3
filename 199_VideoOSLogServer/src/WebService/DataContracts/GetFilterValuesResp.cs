/*
 * Response that maps filter types to their FilterValue lists in a dictionary keyed by FilterType.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetFilterValuesResp
    {
        [DataMember]
        public IDictionary<FilterType, IEnumerable<FilterValue>> FilterValues { get; set; }
    }
}
