using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    /// <summary>
    /// Starts a test run of recognition on one video source with the settings being edited; the
    /// server answers with the id that the later test preview calls name.
    /// </summary>
    [DataContract(Namespace = WebService.Namespace)]
    public class TestPreviewStartParams : IExtensibleDataObject
    {
        [DataMember]
        public string SerializedVideoSourceItem { get; set; }

        [DataMember]
        public Guid ManagementServerId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class TestPreviewStartResp : IExtensibleDataObject
    {
        /// <summary>
        /// Guid.Empty when the server could not start the test run.
        /// </summary>
        [DataMember]
        public Guid TestPreviewId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class TestPreviewStopParams : IExtensibleDataObject
    {
        [DataMember]
        public Guid TestPreviewId { get; set; }

        [DataMember]
        public Guid ManagementServerId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class TestPreviewStopResp : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class TestPreviewGetStatusParams : IExtensibleDataObject
    {
        [DataMember]
        public Guid TestPreviewId { get; set; }

        [DataMember]
        public Guid ManagementServerId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class TestPreviewGetStatusResp : IExtensibleDataObject
    {
        /// <summary>
        /// Null once the server has ended the test run.
        /// </summary>
        [DataMember]
        public VideoSourceStatus VideoSourceStatus { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class TestPreviewGetDetectedLicensePlatesParams : IExtensibleDataObject
    {
        [DataMember]
        public Guid TestPreviewId { get; set; }

        /// <summary>
        /// How long the server may hold the call open waiting for new detections before it answers.
        /// </summary>
        [DataMember]
        public TimeSpan CallHangTime { get; set; }

        /// <summary>
        /// The match lists that the detected plates are looked up in.
        /// </summary>
        [DataMember]
        public Guid[] LicensePlateLists { get; set; }

        [DataMember]
        public Guid ManagementServerId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class TestPreviewGetDetectedLicensePlatesResp : IExtensibleDataObject
    {
        [DataMember]
        public DetectedLicensePlate[] DetectedLicensePlates { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
