/*
 * Request that names, by its Guid, the query session to end.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class EndQuerySessionParams
    {
        [DataMember]
        public Guid QuerySessionId { get; set; }
    }
}
