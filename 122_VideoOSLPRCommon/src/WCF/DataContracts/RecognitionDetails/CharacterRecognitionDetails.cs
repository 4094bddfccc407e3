/*
 * One recognized character with its location and an optional confidence. AlternateCharacter nests
 * another instance, so alternatives form a chain that serialization follows until it reaches a
 * null.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class CharacterRecognitionDetails : IExtensibleDataObject
    {
        [DataMember]
        public float? Confidence { get; set; }

        [DataMember]
        public char Value { get; set; }

        [DataMember]
        public Quadrangle Location { get; set; }

        /// <summary>
        /// Each link in the chain adds to the object count limited by MaxItemsInObjectGraph.
        /// </summary>
        [DataMember]
        public CharacterRecognitionDetails AlternateCharacter { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
