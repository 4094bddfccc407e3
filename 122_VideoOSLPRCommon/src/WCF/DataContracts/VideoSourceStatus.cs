/*
 * The status of one video source: its Guid, name, frame rate and a VideoSourceError value in
 * Errors.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class VideoSourceStatus : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Not nullable, so a frame rate the sender omits reads as 0.
        /// </summary>
        [DataMember]
        public float FrameRate { get; set; }

        [DataMember]
        public VideoSourceError Errors { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
