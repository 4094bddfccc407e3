/*
 * Everything recognized about one plate: country, registration number, style, location and vehicle
 * properties as nested contracts, plus an optional overall confidence and the character height.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class PlateRecognitionDetails : IExtensibleDataObject
    {
        [DataMember]
        public float? Confidence { get; set; }

        [DataMember]
        public CountryRecognitionDetails Country { get; set; }

        [DataMember]
        public RegistrationNumberRecognitionDetails RegistrationNumber { get; set; }

        /// <summary>
        /// Unlike the confidences, CharacterHeight is not nullable, so if the sender omits it the
        /// value deserializes as 0.
        /// </summary>
        [DataMember]
        public float CharacterHeight { get; set; }

        [DataMember]
        public PlateStyleRecognitionDetails PlateStyle { get; set; }

        [DataMember]
        public Quadrangle Location { get; set; }

        [DataMember]
        public VehiclePropertiesRecognitionDetails VehicleProperties { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
