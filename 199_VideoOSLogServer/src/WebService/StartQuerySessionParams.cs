/*
 * Request data contract for starting a query session, carrying the query filters and the language
 * passed to the reader.
 */
using System.Runtime.Serialization;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.WebService
{
    [DataContract]
    public class StartQuerySessionParams
    {
        [DataMember]
        public QueryFilters QueryFilters { get; set; }
        
        [DataMember]
        public string Language { get; set; }
    }
}
