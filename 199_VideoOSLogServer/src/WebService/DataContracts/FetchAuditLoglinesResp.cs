/*
 * Response carrying a sequence of audit log lines; nothing initializes it, so it can be null.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class FetchAuditLoglinesResp
    {
        [DataMember]
        public IEnumerable<AuditLogline> Loglines { get; set; }
    }
}
