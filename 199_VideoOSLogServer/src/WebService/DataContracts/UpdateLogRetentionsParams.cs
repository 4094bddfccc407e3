/*
 * Request that replaces the retention settings with one LogRetentions object.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class UpdateLogRetentionsParams
    {
        [DataMember]
        public LogRetentions LogRetentions { get; set; }
    }
}
