using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// What one poll of a status session (or a status snapshot) returns, sorted by kind. A list stays
    /// null until a status of its kind is added.
    /// </summary>
    internal sealed class Status
    {
        public List<CameraDeviceStatus> CameraDeviceStatus { get; private set; }
        public List<InputDeviceStatus> InputDeviceStatus { get; private set; }
        public List<OutputDeviceStatus> OutputDeviceStatus { get; private set; }
        public List<MicrophoneDeviceStatus> MicrophoneDeviceStatus { get; private set; }
        public List<SpeakerDeviceStatus> SpeakerDeviceStatus { get; private set; }
        public List<MetadataDeviceStatus> MetadataDeviceStatus { get; private set; }
        public List<EventStatus> EventStatus { get; private set; }
        public List<HardwareStatus> HardwareStatus { get; private set; }
        public List<ConfigurationChangedStatus> ConfigurationChangedStatus { get; private set; }

        /// <summary>
        /// Adds the status to the list of its kind; a kind that has no list is ignored.
        /// </summary>
        public void AddStatus(StatusBase status)
        {
            switch (status)
            {
                case CameraDeviceStatus s: (CameraDeviceStatus = CameraDeviceStatus ?? new List<CameraDeviceStatus>()).Add(s); break;
                case InputDeviceStatus s: (InputDeviceStatus = InputDeviceStatus ?? new List<InputDeviceStatus>()).Add(s); break;
                case OutputDeviceStatus s: (OutputDeviceStatus = OutputDeviceStatus ?? new List<OutputDeviceStatus>()).Add(s); break;
                case MicrophoneDeviceStatus s: (MicrophoneDeviceStatus = MicrophoneDeviceStatus ?? new List<MicrophoneDeviceStatus>()).Add(s); break;
                case SpeakerDeviceStatus s: (SpeakerDeviceStatus = SpeakerDeviceStatus ?? new List<SpeakerDeviceStatus>()).Add(s); break;
                case MetadataDeviceStatus s: (MetadataDeviceStatus = MetadataDeviceStatus ?? new List<MetadataDeviceStatus>()).Add(s); break;
                case EventStatus s: (EventStatus = EventStatus ?? new List<EventStatus>()).Add(s); break;
                case HardwareStatus s: (HardwareStatus = HardwareStatus ?? new List<HardwareStatus>()).Add(s); break;
                case ConfigurationChangedStatus s: (ConfigurationChangedStatus = ConfigurationChangedStatus ?? new List<ConfigurationChangedStatus>()).Add(s); break;
            }
        }
    }

    /// <summary>
    /// The state of a device as a status session reports it; <see cref="IsChange"/> is false for the
    /// state reported when the device is subscribed, true for a change after that.
    /// </summary>
    internal abstract class DeviceStatusBase : StatusBase
    {
        protected DeviceStatusBase(DeviceState deviceState, Guid deviceId, bool isChange)
        {
            Time = deviceState.Time;
            DeviceId = deviceId;
            IsChange = isChange;
            Enabled = deviceState.IsEnabled;
            Started = deviceState.IsStarted;
            Error = deviceState.IsError;
            Licensed = deviceState.IsLicensed;
            NoConnection = deviceState.IsConnectionBroken;
        }

        public Guid DeviceId { get; }
        public bool IsChange { get; }
        public bool Enabled { get; }
        public bool Started { get; }
        public bool Error { get; }
        public bool Licensed { get; }
        public bool NoConnection { get; }
    }

    /// <summary>
    /// The state of a camera, microphone, speaker or metadata device: recording and the media
    /// database's faults. <see cref="Blocked"/> is set while the device's database is moved.
    /// </summary>
    internal abstract class MediaStreamDeviceStatusBase : DeviceStatusBase
    {
        protected MediaStreamDeviceStatusBase(DeviceState deviceState, Guid deviceId, bool isChange) : base(deviceState, deviceId, isChange)
        {
            Recording = deviceState.IsRecording;
            Overflow = deviceState.IsInOverflow;
            GopWriteError = deviceState.IsInWriteGopError;
            DbRepairInProgress = deviceState.IsInDbRepair;
        }

        public bool Recording { get; }
        public bool Blocked { get; set; }
        public bool Overflow { get; }
        public bool GopWriteError { get; }
        public bool DbRepairInProgress { get; }
    }

    /// <summary>
    /// The state of an input or output device.
    /// </summary>
    internal abstract class IODeviceStatusBase : DeviceStatusBase
    {
        protected IODeviceStatusBase(DeviceState deviceState, Guid deviceId, bool isChange) : base(deviceState, deviceId, isChange)
        {
            State = deviceState.IOState;
        }

        public IOState State { get; }
    }

    /// <summary>
    /// Camera device state information: the media stream state and motion.
    /// </summary>
    internal sealed class CameraDeviceStatus : MediaStreamDeviceStatusBase
    {
        public CameraDeviceStatus(DeviceState deviceState, Guid deviceId, bool isChange) : base(deviceState, deviceId, isChange)
        {
            Motion = deviceState.IsInMotion;
        }

        public bool Motion { get; }
    }

    /// <summary>
    /// The state of a hardware as a status session reports it.
    /// </summary>
    internal sealed class HardwareStatus : StatusBase
    {
        public HardwareStatus(HardwareState hardwareState, Guid hardwareId, bool isChange)
        {
            Time = hardwareState.Time;
            HardwareId = hardwareId;
            IsChange = isChange;
            Enabled = hardwareState.Enabled;
            Started = hardwareState.IsStarted;
            Error = hardwareState.IsInError;
            Licensed = hardwareState.IsLicensed;
            NoConnection = hardwareState.IsConnectionBroken;
        }

        public Guid HardwareId { get; }
        public bool IsChange { get; }
        public bool Enabled { get; }
        public bool Started { get; }
        public bool Error { get; }
        public bool Licensed { get; }
        public bool NoConnection { get; }
    }

    /// <summary>
    /// An event that a status session subscribes to: its type, source and metadata.
    /// </summary>
    internal sealed class EventStatus : StatusBase
    {
        public Guid EventId { get; set; }
        public Guid SourceId { get; set; }
        public KeyValue[] Metadata { get; set; }
    }

    /// <summary>
    /// A metadata entry of an <see cref="EventStatus"/>.
    /// </summary>
    internal sealed class KeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The recorder's configuration changed at <see cref="StatusBase.Time"/>.
    /// </summary>
    internal sealed class ConfigurationChangedStatus : StatusBase
    {
    }

    /// <summary>
    /// The state of a recording or archive storage.
    /// </summary>
    internal sealed class StorageStatus
    {
        public Guid StorageId { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public bool Available { get; set; }
        public long UsedSpaceInBytes { get; set; }
        public long FreeSpaceInBytes { get; set; }
        public bool Mounted { get; set; }
    }
}
