/*
 * Response wrapping one LogRetentions object that holds a value for each log type.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class GetLogRetentionsResp
    {
        [DataMember]
        public LogRetentions LogRetentions { get; set; }
    }
}
