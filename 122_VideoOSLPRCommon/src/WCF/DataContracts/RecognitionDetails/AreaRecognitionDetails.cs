/*
 * A detected region with its Quadrangle location and an optional confidence, carried in
 * RecognitionResult.Areas.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class AreaRecognitionDetails : IExtensibleDataObject
    {
        /// <summary>
        /// Nullable, so a missing confidence stays distinct from zero.
        /// </summary>
        [DataMember]
        public float? Confidence { get; set; }

        [DataMember]
        public Quadrangle Location { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
