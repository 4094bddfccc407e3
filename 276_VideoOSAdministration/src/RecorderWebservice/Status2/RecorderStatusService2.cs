/*
 * Defines a SOAP client for a recording server's status service and the types its replies
 * deserialize into. A caller starts a status session with a token, subscribes device ids to it,
 * calls GetStatus repeatedly with the same token and session id to receive Status objects, and
 * ends with StopStatusSession. GetVideoDeviceStatistics is a separate call that needs no session.
 * Each method passes its arguments, in order, to the inherited Invoke, whose result array holds
 * the return value at index 0. XmlSerializer maps the reply elements onto the classes below by
 * their property names and XML attributes.
 */
namespace VideoOS.RecorderWebservice.Shared.Status2
{
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the recording server's status service (RecorderStatusService2.asmx, namespace
    /// http://videoos.net/2/MeltaLioCSRecorderStatus2): a status session subscribes devices and
    /// GetStatus long-polls for what changed; the device statistics give each stream's figures.
    /// Element and parameter names are those the recording server (221) reads and writes.
    /// </summary>
    [WebServiceBinding(Name = "RecorderStatusService2Soap", Namespace = Ns)]
    [DesignerCategory("code")]
    public class RecorderStatusService2 : SoapHttpClientProtocol
    {
        /// <summary>
        /// All operations, SOAP actions and types share this namespace, and each action is it plus
        /// "/" and the operation name, so changing it breaks every call at once.
        /// </summary>
        private const string Ns = "http://videoos.net/2/MeltaLioCSRecorderStatus2";

        [SoapDocumentMethod(Ns + "/StartStatusSession", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Guid StartStatusSession(string token)
        {
            // The returned id identifies the session in SubscribeDeviceStatus, GetStatus and
            // StopStatusSession, and the same token is passed again with each of them.
            return (Guid)Invoke("StartStatusSession", new object[] { token })[0];
        }

        [SoapDocumentMethod(Ns + "/StopStatusSession", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void StopStatusSession(string token, Guid statusSessionId)
        {
            Invoke("StopStatusSession", new object[] { token, statusSessionId });
        }

        [SoapDocumentMethod(Ns + "/SubscribeDeviceStatus", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void SubscribeDeviceStatus(string token, Guid statusSessionId, Guid[] deviceIds)
        {
            // Needs an existing session, so it comes after StartStatusSession and before the
            // GetStatus calls that should report these devices.
            Invoke("SubscribeDeviceStatus", new object[] { token, statusSessionId, deviceIds });
        }

        [SoapDocumentMethod(Ns + "/GetStatus", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Status GetStatus(string token, Guid statusSessionId, int millisecondsTimeout)
        {
            // millisecondsTimeout is sent to the server unchanged; the client's own Timeout
            // property has to exceed it, or the HTTP request can be cut off before the server
            // answers.
            return (Status)Invoke("GetStatus", new object[] { token, statusSessionId, millisecondsTimeout })[0];
        }

        [SoapDocumentMethod(Ns + "/GetVideoDeviceStatistics", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public VideoDeviceStatistics[] GetVideoDeviceStatistics(string token, Guid[] deviceIds)
        {
            return (VideoDeviceStatistics[])Invoke("GetVideoDeviceStatistics", new object[] { token, deviceIds })[0];
        }
    }

    /// <summary>
    /// An input's or output's state; the recording server writes Activated, Deactivated, or
    /// NotAvailable when it cannot read the state.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public enum IOState
    {
        /// <summary>
        /// The C# names differ from the wire values: XmlEnum maps IsOn to "Activated", IsOff to
        /// "Deactivated" and IsError to "NotAvailable", so renaming members leaves the wire format
        /// unchanged but editing these strings does not.
        /// </summary>
        [XmlEnum("Activated")]
        IsOn,
        [XmlEnum("Deactivated")]
        IsOff,
        [XmlEnum("NotAvailable")]
        IsError,
    }

    /// <summary>
    /// What changed since the last GetStatus, by kind of device.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class Status
    {
        /// <summary>
        /// Each array starts empty, so a Status built locally, or one whose reply leaves an array
        /// out, can be iterated without a null check; camera items take their element name,
        /// CameraDeviceStatus, from their type.
        /// </summary>
        public CameraDeviceStatus[] CameraDeviceStatusArray { get; set; } = new CameraDeviceStatus[0];

        /// <summary>
        /// Microphones, speakers and metadata share one item type, so each array sets its item
        /// element name; without it all three would use MediaStreamDeviceStatusBase.
        /// </summary>
        [XmlArrayItem("MicrophoneDeviceStatus")]
        public MediaStreamDeviceStatusBase[] MicrophoneDeviceStatusArray { get; set; } = new MediaStreamDeviceStatusBase[0];

        [XmlArrayItem("SpeakerDeviceStatus")]
        public MediaStreamDeviceStatusBase[] SpeakerDeviceStatusArray { get; set; } = new MediaStreamDeviceStatusBase[0];

        [XmlArrayItem("MetadataDeviceStatus")]
        public MediaStreamDeviceStatusBase[] MetadataDeviceStatusArray { get; set; } = new MediaStreamDeviceStatusBase[0];

        public InputDeviceStatus[] InputDeviceStatusArray { get; set; } = new InputDeviceStatus[0];

        public OutputDeviceStatus[] OutputDeviceStatusArray { get; set; } = new OutputDeviceStatus[0];
    }

    /// <summary>
    /// Common to every device kind in a Status; subclasses add recording and database flags
    /// (MediaStreamDeviceStatusBase), Motion (CameraDeviceStatus) or an IOState
    /// (IODeviceStatusBase).
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class DeviceStatusBase
    {
        public DateTime Time { get; set; }
        public Guid DeviceId { get; set; }
        public bool IsChange { get; set; }
        public bool Enabled { get; set; }
        public bool Started { get; set; }
        public bool Error { get; set; }
        public bool ErrorNotLicensed { get; set; }
        public bool ErrorNoConnection { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class MediaStreamDeviceStatusBase : DeviceStatusBase
    {
        public bool Recording { get; set; }
        public bool DbMoveInProgress { get; set; }
        public bool ErrorOverflow { get; set; }
        public bool ErrorWritingGop { get; set; }
        public bool DbRepairInProgress { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class CameraDeviceStatus : MediaStreamDeviceStatusBase
    {
        public bool Motion { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class IODeviceStatusBase : DeviceStatusBase
    {
        public IOState State { get; set; }
    }

    /// <summary>
    /// Input and output add nothing to the base; the separate types give InputDeviceStatusArray and
    /// OutputDeviceStatusArray their distinct item element names.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class InputDeviceStatus : IODeviceStatusBase
    {
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class OutputDeviceStatus : IODeviceStatusBase
    {
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class VideoDeviceStatistics
    {
        public Guid DeviceId { get; set; }
        public long UsedSpaceInBytes { get; set; }
        /// <summary>
        /// Unlike the Status arrays this one has no initializer, so it is null when the reply omits
        /// it.
        /// </summary>
        public VideoStreamStatistics[] VideoStreamStatisticsArray { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class VideoStreamStatistics
    {
        public Guid StreamId { get; set; }
        public string Name { get; set; }
        public bool RecordingStream { get; set; }
        public bool LiveStream { get; set; }
        public bool LiveStreamDefault { get; set; }
        public long ImageSizeInBytes { get; set; }
    }
}
