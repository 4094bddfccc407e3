/*
 * Recognized vehicle type, color, make, model and side, each a string value paired with its own
 * optional confidence, kept flat rather than as nested contracts.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class VehiclePropertiesRecognitionDetails : IExtensibleDataObject
    {
        /// <summary>
        /// Every Confidence member is nullable, so any property can be reported without a
        /// confidence.
        /// </summary>
        [DataMember]
        public float? ConfidenceType { get; set; }

        [DataMember]
        public String ValueType { get; set; }

        [DataMember]
        public float? ConfidenceColor { get; set; }

        [DataMember]
        public String ValueColor { get; set; }

        [DataMember]
        public float? ConfidenceMake { get; set; }

        [DataMember]
        public String ValueMake { get; set; }

        [DataMember]
        public float? ConfidenceModel { get; set; }

        [DataMember]
        public String ValueModel { get; set; }

        [DataMember]
        public float? ConfidenceSide { get; set; }

        [DataMember]
        public String ValueSide { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
