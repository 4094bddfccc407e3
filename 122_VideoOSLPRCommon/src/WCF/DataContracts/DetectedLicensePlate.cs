/*
 * Data contract for one plate detection: the video source and camera that saw it, when, the
 * recognition details, and the plate lists it matched. ExtensionData keeps incoming members this
 * class does not declare, so they are written back unchanged when the object is serialized again.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails;
using VideoOS.Platform;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class DetectedLicensePlate : IExtensibleDataObject
    {
        [DataMember] public FQID VideoSourceId { get; set; }

        [DataMember] public FQID CameraId { get; set; }

        [DataMember] public string CameraName { get; set; }

        [DataMember] public DateTime Time { get; set; }

        [DataMember] public PlateRecognitionDetails LicensePlate { get; set; }

        [DataMember] public LicensePlateList[] LicensePlateListMatches { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
