using System;
using System.Collections.Generic;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.PTZ;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Creates media readers; requestedTrackId selects one track, and the overload without it
    /// leaves track choice to the implementation.
    /// </summary>
    interface IBrowseMediaFactory
    {
        IMediaStorageReader GetMediaStorageReader(RequestMediaDataType[] mediaDataType, Guid? requestedTrackId);
        IMediaStorageReader GetMediaStorageReader(params RequestMediaDataType[] mediaDataType);
    }

    /// <summary>
    /// Devices based on a driver
    /// </summary>
    interface IDevice
    {
        /// <summary>
        /// Id of device
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Hardware object
        /// </summary>
        IHardware Hardware { get; }

        /// <summary>
        /// Name of device
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Type of device
        /// </summary>
        String DeviceType { get; }

        /// <summary>
        /// Settings for this device as Xml
        /// </summary>
        string SettingsAsXml { get; }

        /// <summary>
        /// Blocked status for device
        /// </summary>
        bool Blocked { get; }

        /// <summary>
        /// Enabled status for device
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Is device edge storage device
        /// </summary>
        bool IsEdgeStorageDevice { get; }

        /// <summary>
        /// Is automatic edge-retrieval enabled
        /// </summary>
        bool IsAutoEdgeRetrievalEnabled { get; }

        /// <summary>
        /// Is edge-storage playback enabled
        /// </summary>
        bool EdgeStoragePlayback { get; }

        /// <summary>
        /// Whether device has stream communication error.
        /// </summary>
        bool IsConnectionBroken { get; }

        /// <summary>
        /// For internal driver devices, and this device is present, is this value true if communication is restablished after loss.
        /// Take care only to check communication is lost state on first call to a device.
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// Is device type Camera
        /// </summary>
        bool IsCamera { get; }

        /// <summary>
        /// Is device type Microphone
        /// </summary>
        bool IsMicrophone { get; }

        /// <summary>
        /// Is device type Speaker
        /// </summary>
        bool IsSpeaker { get; }

        /// <summary>
        /// Is device type Meta Data
        /// </summary>
        bool IsMetadata { get; }

        /// <summary>
        /// When done moving and/or truncate, indicate the track is no longer in repair state.
        /// </summary>
        void SetDbRepairState(Guid trackId, bool isInRepair);

        /// <summary>
        /// Any Recorder goes through what is called an RMS Moves as a background task, i.e. the moving of the file system folders containing the storage containers.
        /// During move between storages and relative location on disk this variable will be true.
        /// Making it synchronous needed to guard against deletion while moving, especially in the large D&amp;D move case.
        /// </summary>
        bool IsStorageMoving { get; set; }

        /// <summary>
        /// Tracks on device
        /// </summary>
        IEnumerable<Track> Tracks { get; }

        /// <summary>
        /// Returns the current storage info; LastDeviceStorageInfo keeps the most recent result.
        /// </summary>
        DeviceStorageConfigurationInfo CheckForDeviceStorageInfoUpdates();

        DeviceStorageConfigurationInfo LastDeviceStorageInfo { get; }

        IMediaDbConsumer MediaDbConsumers { get; }

        IRelatedDeviceHandler RelatedDeviceHandler { get; }

        IBrowseMediaFactory BrowseMediaFactory { get; }

        /// <summary>
        /// Indicates whether the device supports PTZ operations
        /// </summary>
        bool IsPtzDevice { get; }
        /// <summary>
        /// Indicates whether the device implements PTZ preset features
        /// </summary>
        bool IsPresetDevice { get; }

        /// <summary>
        /// The timeout limits how long to wait for the feed handler of the given stream reference.
        /// </summary>
        IMediaFeedHandler GetMediaFeedHandler(Guid streamRefId, TimeSpan timeout);

        IMediaFeedHandler GetAdaptiveMediaFeedHandler(AdaptiveStreaming adaptiveStreaming);

        Guid FindAdaptivePlaybackTrackDefinitionId(AdaptiveStreaming adaptiveStreaming);

        ISpeakerHandler SpeakerHandler { get; }

        IPtzHandler PtzHandler { get; }

        IPresetHandler PresetHandler { get; }

        IPrivacyMaskHandler PrivacyMaskHandler { get; }

        IRestrictedMediaHandler RestrictedMediaHandler { get; }

        IMulticastHandler MulticastHandler { get; }

        IEdgeStorageHandler EdgeStorageHandler { get; }

        bool IsManualRecording { get; }

        IManualRecordingHandler ManualRecordingHandler { get; }

        bool IsFeedStarted { get; }

        /// <summary>
        /// Whether the IInternalI driver instance has been instantiated
        /// </summary>
        bool HasDriverFeed { get; }

        DeviceHwid DeviceHwid { get; }

        /// <summary>
        /// Has a setter, so device info can be replaced while the device object stays the same.
        /// </summary>
        IDeviceInfo Info { get; set; }

        IDeviceLog Log { get; }

        /// <summary>
        /// Device proxy object instantiated when device is part of an enabled Driver feed.
        /// </summary>
        IDriverDevice InternalDevice { get; }

        /// <summary>
        /// Whether the device has an active recently detected stream communication problem.
        /// HasStreamError may become false automatically and sooner than IsConnectionBroken, after about 5 seconds.
        /// </summary>
        bool HasStreamError { get; }

        /// <summary>
        /// Enable or disable the device. If disableOnFailover is true and this is a FailoverRecorder then this change will not be persisted, otherwise it will be persisted.
        /// </summary>
        /// <param name="enabled">True to enable; otherwise false</param>
        /// <param name="disableOnFailover">True to disabled on failover; otherwise false</param>
        void SetEnabled(bool enabled, bool disableOnFailover);

        /// <summary>
        /// Sends the current status of the device to the ReportHardwareStatus message queue
        /// </summary>
        void SendDeviceState();

        event EventHandler<EventArgs> ConfigurationChanged;

        event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
    }

    /// <summary>
    /// TableSync is a shared lock object; take it before touching the device's tables.
    /// </summary>
    interface IDeviceInfo
    {
        Guid DeviceId { get; }
        object TableSync { get; }
    }
}
