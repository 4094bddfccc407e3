/*
 * Request that turns anonymous logging on or off through a single flag.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class UpdateAnonymousLoggingParams
    {
        [DataMember]
        public bool Enabled { get; set; }
    }
}
