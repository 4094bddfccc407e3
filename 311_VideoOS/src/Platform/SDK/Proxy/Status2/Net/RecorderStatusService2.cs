/*
 * Declares the SOAP contract of a recorder status service, a WCF client that implements it, and
 * the XML-serialized types its replies carry. Callers first call StartStatusSession to get a
 * session Guid. They pass that Guid, with the same token, to every subscribe call and to
 * GetStatus, and end with StopStatusSession. Each client method only forwards its arguments to the
 * channel that ClientBase builds. GetStatus returns one Status whose arrays hold the hardware,
 * device, event and configuration entries, each a subclass of StatusBase.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VideoOS.Platform.SDK.Proxy.Status2.Net
{
    // The recording server's status service (RecorderStatusService2.asmx, namespace
    // http://videoos.net/2/MeltaLioCSRecorderStatus2) as the SDK's status sessions use it: a status session is
    // started, devices, hardware, events and configuration changes are subscribed, and GetStatus long-polls
    // for what changed.

    [ServiceContract(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2", ConfigurationName = "VideoOS.Platform.SDK.Proxy.Status2.Net.RecorderStatusService2Soap")]
    internal interface RecorderStatusService2Soap
    {
        /// <summary>
        /// The Guid returned here is the statusSessionId that every later operation on this
        /// contract takes. ReplyAction "*" lets any reply action match. SupportFaults makes SOAP
        /// faults deserialize with the XmlSerializer too.
        /// </summary>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSRecorderStatus2/StartStatusSession", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        Guid StartStatusSession(string token);

        /// <summary>
        /// Takes the same token and session Guid that StartStatusSession was given and returned.
        /// </summary>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSRecorderStatus2/StopStatusSession", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        void StopStatusSession(string token, Guid statusSessionId);

        /// <summary>
        /// The ids go over the wire as an ArrayOfGuid, so the XmlSerializer writes them as that
        /// named type in the service namespace.
        /// </summary>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeDeviceStatus", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        void SubscribeDeviceStatus(string token, Guid statusSessionId, ArrayOfGuid deviceIds);

        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeHardwareStatus", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        void SubscribeHardwareStatus(string token, Guid statusSessionId, ArrayOfGuid hardwareIds);

        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeEventStatus", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        void SubscribeEventStatus(string token, Guid statusSessionId, ArrayOfGuid eventIds);

        /// <summary>
        /// Unlike the other subscriptions, this one takes no id list, only a flag.
        /// </summary>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSRecorderStatus2/SubscribeConfigurationStatus", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        void SubscribeConfigurationStatus(string token, Guid statusSessionId, bool subscribe);

        /// <summary>
        /// millisecondsTimeout is the wait asked of the server. The binding's send timeout has to
        /// exceed it, or WCF abandons the call before a reply can arrive.
        /// </summary>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSRecorderStatus2/GetStatus", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        Status GetStatus(string token, Guid statusSessionId, int millisecondsTimeout);
    }

    /// <summary>
    /// Holds one channel through ClientBase. Every member forwards its arguments and result
    /// unchanged and adds no checks or retries.
    /// </summary>
    internal class RecorderStatusService2 : ClientBase<RecorderStatusService2Soap>, RecorderStatusService2Soap
    {
        /// <summary>
        /// The binding and address come entirely from the caller; this constructor reads no
        /// endpoint from configuration.
        /// </summary>
        public RecorderStatusService2(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public Guid StartStatusSession(string token)
        {
            return Channel.StartStatusSession(token);
        }

        public void StopStatusSession(string token, Guid statusSessionId)
        {
            Channel.StopStatusSession(token, statusSessionId);
        }

        public void SubscribeDeviceStatus(string token, Guid statusSessionId, ArrayOfGuid deviceIds)
        {
            Channel.SubscribeDeviceStatus(token, statusSessionId, deviceIds);
        }

        public void SubscribeHardwareStatus(string token, Guid statusSessionId, ArrayOfGuid hardwareIds)
        {
            Channel.SubscribeHardwareStatus(token, statusSessionId, hardwareIds);
        }

        public void SubscribeEventStatus(string token, Guid statusSessionId, ArrayOfGuid eventIds)
        {
            Channel.SubscribeEventStatus(token, statusSessionId, eventIds);
        }

        public void SubscribeConfigurationStatus(string token, Guid statusSessionId, bool subscribe)
        {
            Channel.SubscribeConfigurationStatus(token, statusSessionId, subscribe);
        }

        public Status GetStatus(string token, Guid statusSessionId, int millisecondsTimeout)
        {
            return Channel.GetStatus(token, statusSessionId, millisecondsTimeout);
        }
    }

    /// <summary>
    /// Derives from List&lt;Guid&gt; only to give the collection an XML type name in the service
    /// namespace.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class ArrayOfGuid : List<Guid>
    {
    }

    /// <summary>
    /// The XmlSerializer writes and reads these members by name, so renaming one breaks the
    /// exchange with the server.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public enum IOState
    {
        Unknown,
        Activated,
        Deactivated,
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class KeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The XmlSerializer leaves an array null when its element is absent from the reply, so callers
    /// have to check each one. The microphone, speaker and metadata arrays share the
    /// MediaStreamDeviceStatusBase type, and only cameras get their own type.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class Status
    {
        public ConfigurationChangedStatus ConfigurationChangedStatus { get; set; }
        public EventStatus[] EventStatusArray { get; set; }
        public CameraDeviceStatus[] CameraDeviceStatusArray { get; set; }
        public InputDeviceStatus[] InputDeviceStatusArray { get; set; }
        public MediaStreamDeviceStatusBase[] MicrophoneDeviceStatusArray { get; set; }
        public OutputDeviceStatus[] OutputDeviceStatusArray { get; set; }
        public MediaStreamDeviceStatusBase[] SpeakerDeviceStatusArray { get; set; }
        public MediaStreamDeviceStatusBase[] MetadataDeviceStatusArray { get; set; }
        public HardwareStatus[] HardwareStatusArray { get; set; }
    }

    /// <summary>
    /// The XmlInclude list lets the XmlSerializer map an xsi:type in the reply to the right
    /// subclass. Each base in the hierarchy lists only its direct subclasses.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [XmlInclude(typeof(ConfigurationChangedStatus))]
    [XmlInclude(typeof(EventStatus))]
    [XmlInclude(typeof(HardwareStatus))]
    [XmlInclude(typeof(DeviceStatusBase))]
    public class StatusBase
    {
        /// <summary>
        /// Every entry in a Status carries this time, whatever its kind.
        /// </summary>
        public DateTime Time { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class ConfigurationChangedStatus : StatusBase
    {
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class EventStatus : StatusBase
    {
        public Guid SourceId { get; set; }
        public Guid EventId { get; set; }
        public KeyValue[] Metadata { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class HardwareStatus : StatusBase
    {
        public Guid HardwareId { get; set; }
        public bool Enabled { get; set; }
        public bool Started { get; set; }
        /// <summary>
        /// Hardware and devices carry the same six flags, but on two separate types, so code that
        /// reads both has to handle each type.
        /// </summary>
        public bool IsChange { get; set; }
        public bool Error { get; set; }
        public bool ErrorNoConnection { get; set; }
        public bool ErrorNotLicensed { get; set; }
    }

    /// <summary>
    /// Devices branch into I/O devices, which have a state, and media-stream devices, which have
    /// recording and database flags.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [XmlInclude(typeof(IODeviceStatusBase))]
    [XmlInclude(typeof(MediaStreamDeviceStatusBase))]
    public class DeviceStatusBase : StatusBase
    {
        public Guid DeviceId { get; set; }
        public bool Enabled { get; set; }
        public bool Started { get; set; }
        public bool IsChange { get; set; }
        public bool Error { get; set; }
        public bool ErrorNoConnection { get; set; }
        public bool ErrorNotLicensed { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [XmlInclude(typeof(InputDeviceStatus))]
    [XmlInclude(typeof(OutputDeviceStatus))]
    public class IODeviceStatusBase : DeviceStatusBase
    {
        /// <summary>
        /// Shared by input and output devices, which add nothing beyond it.
        /// </summary>
        public IOState State { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class InputDeviceStatus : IODeviceStatusBase
    {
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class OutputDeviceStatus : IODeviceStatusBase
    {
    }

    /// <summary>
    /// Only cameras derive further, to add Motion; the other media streams arrive as this type
    /// itself.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [XmlInclude(typeof(CameraDeviceStatus))]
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
}
