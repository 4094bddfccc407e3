/*
 * Write request for a legacy message, which it names by a string MessageId instead of a Guid.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class WriteLegacyLoglineParams : WriteLoglineParamsBase
    {
        [DataMember]
        public string MessageId { get; set; }
    }
}
