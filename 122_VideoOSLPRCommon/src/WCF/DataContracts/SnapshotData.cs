/*
 * A JPEG image as raw bytes, paired with its RecognitionResult.
 */
using System.Runtime.Serialization;
using VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class SnapshotData : IExtensibleDataObject
    {
        /// <summary>
        /// The bytes are sent inline, so a large image counts against the message-size quota set in
        /// CommandClientWrapper.
        /// </summary>
        [DataMember]
        public byte[] JpegBytes { get; set; }

        [DataMember]
        public RecognitionResult RecognitionResult { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
