/*
 * A node in a search tree: GroupOperator combines its SearchElements and its nested SearchGroups,
 * and groups can nest recursively.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class SearchGroup : IExtensibleDataObject
    {
        [DataMember]
        public SearchElement[] SearchElements { get; set; }

        [DataMember]
        public SearchGroup[] SearchGroups { get; set; }

        [DataMember]
        public LogicalOperator GroupOperator { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
