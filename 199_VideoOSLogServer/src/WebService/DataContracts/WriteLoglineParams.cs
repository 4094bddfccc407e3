/*
 * Write request for a message, which it names by a Guid MessageId.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class WriteLoglineParams : WriteLoglineParamsBase
    {
        [DataMember]
        public Guid MessageId { get; set; }
    }
}
