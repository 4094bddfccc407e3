/*
 * A country code recognized for a plate, with an optional confidence;
 * PlateRecognitionDetails.Country refers to it.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class CountryRecognitionDetails : IExtensibleDataObject
    {
        [DataMember]
        public float? Confidence { get; set; }

        [DataMember]
        public String CountryCode { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
