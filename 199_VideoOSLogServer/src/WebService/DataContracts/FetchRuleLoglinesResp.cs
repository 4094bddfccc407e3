/*
 * Response carrying a sequence of rule log lines; nothing initializes it, so it can be null.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class FetchRuleLoglinesResp
    {
        [DataMember]
        public IEnumerable<RuleLogline> Loglines { get; set; }
    }
}
