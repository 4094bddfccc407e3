/*
 * The result of one recognition: an optional RecognitionTime, an optional confidence that no
 * plates are present, and arrays of plate and area details.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class RecognitionResult : IExtensibleDataObject
    {
        [DataMember]
        public TimeSpan? RecognitionTime { get; set; }

        [DataMember]
        public float? NoPlatesConfidence { get; set; }

        /// <summary>
        /// An array the sender omits deserializes as null, so check before iterating.
        /// </summary>
        [DataMember]
        public PlateRecognitionDetails[] Plates { get; set; }

        [DataMember]
        public AreaRecognitionDetails[] Areas { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
