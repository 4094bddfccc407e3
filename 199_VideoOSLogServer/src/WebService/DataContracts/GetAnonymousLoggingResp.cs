/*
 * Response that reports, as a single flag, whether anonymous logging is enabled.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class GetAnonymousLoggingResp
    {
        [DataMember]
        public bool Enabled { get; set; }
    }
}
