/*
 * A plate style, with an optional confidence, kept as a free string rather than an enum; nested in
 * PlateRecognitionDetails.PlateStyle.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class PlateStyleRecognitionDetails : IExtensibleDataObject
    {
        [DataMember]
        public float? Confidence { get; set; }

        [DataMember]
        public String Value { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
