using System;
using System.Collections.ObjectModel;

using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The object represents a camera device.
    /// </summary>
    public class DeviceSearchCameraDeviceInfo : DeviceSearchDeviceInfo
    {
        /// <summary>
        /// Type of this device.
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Camera;

        /// <summary>
        /// Create instance of <see cref="DeviceSearchCameraDeviceInfo"/>.
        /// </summary>
        public DeviceSearchCameraDeviceInfo(Guid id, string name, Guid hardwareId) : base(id, name, hardwareId)
        {
        }
    }

    /// <summary>
    /// This object represents a microphone device.
    /// </summary>
    public class DeviceSearchMicrophoneDeviceInfo : DeviceSearchDeviceInfo
    {
        /// <summary>
        /// Type of this device.
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Microphone;

        /// <summary>
        /// Create instance of <see cref="DeviceSearchMicrophoneDeviceInfo"/>.
        /// </summary>
        public DeviceSearchMicrophoneDeviceInfo(Guid id, string name, Guid hardwareId) : base(id, name, hardwareId)
        {
        }
    }

    /// <summary>
    /// This object represents a speaker device.
    /// </summary>
    public class DeviceSearchSpeakerDeviceInfo : DeviceSearchDeviceInfo
    {
        /// <summary>
        /// Type of this device.
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Speaker;

        /// <summary>
        /// Create instance of <see cref="DeviceSearchSpeakerDeviceInfo"/>.
        /// </summary>
        public DeviceSearchSpeakerDeviceInfo(Guid id, string name, Guid hardwareId) : base(id, name, hardwareId)
        {
        }
    }

    /// <summary>
    /// This object represents a metadata device.
    /// </summary>
    public class DeviceSearchMetadataDeviceInfo : DeviceSearchDeviceInfo
    {
        /// <summary>
        /// Type of this device.
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Metadata;

        /// <summary>
        /// Create instance of <see cref="DeviceSearchMetadataDeviceInfo"/>.
        /// </summary>
        public DeviceSearchMetadataDeviceInfo(Guid id, string name, Guid hardwareId) : base(id, name, hardwareId)
        {
        }
    }

    /// <summary>
    /// This object represents an input device.
    /// </summary>
    public class DeviceSearchInputDeviceInfo : DeviceSearchDeviceInfo
    {
        /// <summary>
        /// Type of this device.
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Input;

        /// <summary>
        /// Create instance of <see cref="DeviceSearchInputDeviceInfo"/>.
        /// </summary>
        public DeviceSearchInputDeviceInfo(Guid id, string name, Guid hardwareId) : base(id, name, hardwareId)
        {
        }
    }

    /// <summary>
    /// This object represents an output device.
    /// </summary>
    public class DeviceSearchOutputDeviceInfo : DeviceSearchDeviceInfo
    {
        /// <summary>
        /// Type of this device.
        /// </summary>
        public override DeviceType DeviceType => DeviceType.Output;

        /// <summary>
        /// Create instance of <see cref="DeviceSearchOutputDeviceInfo"/>.
        /// </summary>
        public DeviceSearchOutputDeviceInfo(Guid id, string name, Guid hardwareId) : base(id, name, hardwareId)
        {
        }
    }
    
    /// <summary>
    /// The object represents hardware device in VMS configuration.
    /// </summary>
    public class DeviceSearchHardwareInfo
    {
        /// <summary>
        /// Id of this hardware device
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Name of this hardware device
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Id of the recording server that is linked to this hardware device.
        /// Search for <see cref="DeviceSearchRecordingServerInfo.Id"/>
        /// </summary>
        public Guid RecordingServerId { get; }

        /// <summary>
        /// Create instance of <see cref="DeviceSearchHardwareInfo"/>.
        /// </summary>
        public DeviceSearchHardwareInfo(Guid id, string name, Guid recordingServerId)
        {
            // Stores the three values exactly as given. There is no check for Guid.Empty, a null
            // name or a server id that matches no entry in DeviceSearchResult.RecordingServers. A
            // caller resolving the link must handle a missing match itself.
            Id = id;
            // Name may be null or duplicated across hardware units. Only Id tells two units apart.
            Name = name;
            // This is a link by value, not a reference. It stays valid only while a
            // DeviceSearchRecordingServerInfo with the same Id sits in the same result. Copying a
            // hardware entry into another result without its server leaves the link dangling.
            RecordingServerId = recordingServerId;
        }
    }
    
    /// <summary>
    /// The object represents recording server in VMS configuration.
    /// </summary>
    public class DeviceSearchRecordingServerInfo
    {
        /// <summary>
        /// Id of this recording server
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Name of this recording server
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Create instance of <see cref="DeviceSearchRecordingServerInfo"/>.
        /// </summary>
        public DeviceSearchRecordingServerInfo(Guid id, string name)
        {
            // Assigned once here. With getter-only properties, Id and Name cannot change after
            // construction. Hardware entries may hold this Id as RecordingServerId, so the value
            // must be final from the start.
            Id = id;
            // Name is stored without trimming or a null check. Two servers may share a name, so
            // lookups between hardware and servers should go by Id, not by Name.
            Name = name;
        }
    }
    
    /// <summary>
    /// Result object that contains found recording servers, hardware devices and devices satisfying to specified filters.
    /// </summary>
    public class DeviceSearchResult
    {
        /// <summary>
        /// A list of recording servers found.
        /// </summary>
        public Collection<DeviceSearchRecordingServerInfo> RecordingServers { get; } = new Collection<DeviceSearchRecordingServerInfo>();

        /// <summary>
        /// A list of hardware devices found
        /// </summary>
        public Collection<DeviceSearchHardwareInfo> Hardware { get; } = new Collection<DeviceSearchHardwareInfo>();

        /// <summary>
        /// A list of devices found
        /// </summary>
        public Collection<DeviceSearchDeviceInfo> Devices { get; } = new Collection<DeviceSearchDeviceInfo>();
    }
}
