/*
 * Registration number text with an optional confidence, per-character details, and a separate
 * RegistrationNumberSymbols string.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class RegistrationNumberRecognitionDetails : IExtensibleDataObject
    {
        [DataMember]
        public float? Confidence { get; set; }

        [DataMember]
        public String Value { get; set; }

        /// <summary>
        /// Nothing in the contract ties Characters to Value; they travel as independent members.
        /// </summary>
        [DataMember]
        public CharacterRecognitionDetails[] Characters { get; set; }

        [DataMember]
        public String RegistrationNumberSymbols { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
