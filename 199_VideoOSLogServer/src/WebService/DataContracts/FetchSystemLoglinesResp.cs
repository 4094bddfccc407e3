/*
 * Response carrying a sequence of system log lines; nothing initializes it, so it can be null.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class FetchSystemLoglinesResp
    {
        [DataMember]
        public IEnumerable<SystemLogline> Loglines { get; set; }
    }
}
