/*
 * Response that opens a query session, returning its Guid, which the fetch and end requests carry,
 * and the total line count.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class StartQuerySessionResp
    {
        [DataMember]
        public Guid QuerySessionId { get; set; }

        [DataMember]
        public int TotalLoglinesCount { get; set; }
    }
}
