using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a recording server with its connection details and associated devices.
    /// </summary>
    [DebuggerDisplay("RecorderInfo: {Name} ({RecorderId})")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class RecorderInfo
    {
        /// <summary>
        /// Gets or sets the unique identifier of the recording server.
        /// </summary>
        [DataMember] public System.Guid RecorderId { get; set; }

        /// <summary>
        /// Gets or sets the service identifier for the recording server.
        /// </summary>
        [DataMember] public System.Guid ServiceId { get; set; }

        /// <summary>
        /// Gets or sets the display name of the recording server.
        /// </summary>
        [DataMember] public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the recording server.
        /// </summary>
        [DataMember] public string Description { get; set; }

        /// <summary>
        /// Gets or sets the hostname or IP address of the recording server.
        /// </summary>
        [DataMember] public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the web server URI of the recording server.
        /// </summary>
        [DataMember] public string WebServerUri { get; set; }

        /// <summary>
        /// Gets or sets the time zone name of the recording server.
        /// </summary>
        [DataMember] public string TimeZoneName { get; set; }

        /// <summary>
        /// Gets or sets the default recording time in seconds.
        /// </summary>
        [DataMember] public int DefaultRecordingTimeSeconds { get; set; }

        /// <summary>
        /// Gets or sets the XML encoding.
        /// </summary>
        [DataMember] public string XmlEncoding { get; set; }

        /// <summary>
        /// Gets or sets the date and time when the recording server configuration was last modified.
        /// </summary>
        [DataMember] public System.DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the array of cameras connected to this recording server.
        /// </summary>
        [DataMember] public CameraInfo[] Cameras { get; set; }

        /// <summary>
        /// Gets or sets the array of input devices connected to this recording server.
        /// </summary>
        [DataMember] public InputInfo[] Inputs { get; set; }

        /// <summary>
        /// Gets or sets the array of output devices connected to this recording server.
        /// </summary>
        [DataMember] public OutputInfo[] Outputs { get; set; }

        /// <summary>
        /// Gets or sets the array of microphones connected to this recording server.
        /// </summary>
        [DataMember] public MicrophoneInfo[] Microphones { get; set; }

        /// <summary>
        /// Gets or sets the array of speakers connected to this recording server.
        /// </summary>
        [DataMember] public SpeakerInfo[] Speakers { get; set; }

        /// <summary>
        /// Gets or sets the array of metadata devices connected to this recording server.
        /// </summary>
        [DataMember] public MetadataDeviceInfo[] MetadataDevices { get; set; }

        /// <summary>
        /// Gets or sets the array of hardware devices associated with this recording server.
        /// </summary>
        [DataMember] public HardwareInfo[] Hardware { get; set; }
    }
}
