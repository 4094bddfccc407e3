/*
 * One search condition: a target name, an operator, and a value typed as object.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class SearchElement : IExtensibleDataObject
    {
        [DataMember]
        public string SearchTarget { get; set; }

        [DataMember]
        public SearchOperator SearchOperator { get; set; }

        /// <summary>
        /// Because the value is typed object, the serializer writes its runtime type, and a type it
        /// does not know cannot be sent.
        /// </summary>
        [DataMember]
        public object SearchValue { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
