using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.Proxy.Server.WCF;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// The configuration of a server and its slaves, as ServerConfiguration holds it: the devices,
    /// groups, recorders, licences and settings that the command services answer from.
    /// </summary>
    public interface IServerConfiguration : IDisposable
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo RawProxy { get; }
        IServerInfo MasterServerInfo { get; }
        IServerInfo GetServerInfo(Guid serverId);
        ServerProductInfo ServerProductInfo { get; }
        ApplicationSecurity MasterServerApplicationAccess { get; }
        ApplicationSecurity GetApplicationAccess(Guid serverId);
        int FailoverCheckInterval { get; }
        Dictionary<Guid, TimeSpan> FailoverCheckIntervals { get; }
        string MasterServerName { get; }
        Guid MasterServerId { get; }
        ServerOptions GetMasterServerOptions();
        string GetServerName(Guid serverId);
        ServerOptions GetServerOptions(Guid serverId);
        bool HasRetrieveEdgeRecordingsDevices { get; }
        bool HasInterconnectedHardware { get; }
        bool HasOutputs { get; }
        bool HasEvents { get; }
        ReadOnlyCollection<Recorder> Recorders { get; }
        ReadOnlyCollection<Camera> AllCameras { get; }
        ReadOnlyCollection<Output> AllOutputs { get; }
        ReadOnlyCollection<Input> AllInputs { get; }
        ReadOnlyCollection<Microphone> AllMicrophones { get; }
        ReadOnlyCollection<Speaker> AllSpeakers { get; }
        ReadOnlyCollection<DeviceMapping> AllDeviceMappings { get; }
        ReadOnlyCollection<MatrixMonitor> AllMatrixMonitors { get; }
        ReadOnlyCollection<MetadataDevice> AllMetadataDevices { get; }
        ReadOnlyCollection<OfflineSourceInfo> AllOfflineSources { get; }
        ReadOnlyCollection<EventTypeGroup> EventTypeGroups { get; }
        ReadOnlyCollection<CameraGroup> CameraGroups { get; }
        ReadOnlyCollection<InputGroup> InputGroups { get; }
        ReadOnlyCollection<OutputGroup> OutputGroups { get; }
        ReadOnlyCollection<SpeakerGroup> SpeakerGroups { get; }
        ReadOnlyCollection<MicrophoneGroup> MicrophoneGroups { get; }
        ReadOnlyCollection<MetadataDeviceGroup> MetadataDeviceGroups { get; }
        ReadOnlyCollection<License> Licenses { get; }
        Recorder GetRecorder(Guid recorderId);
        List<Recorder> GetRecorders(Guid serverId);
        License GetLicense(Guid licenseId);
        EventType GetEventType(Guid eventTypeId);
        AlertType GetAlertType(Guid alertTypeId);
        BookmarkSetting GetBookmarkSetting(Guid serverId);
        RetentionSetting GetRetentionSetting(Guid serverId);
        List<Device> GetRelatedReverse(Guid relatedDeviceId);
        Device GetDevice(Guid deviceId);
        Camera GetCamera(string cameraName);
        Camera GetCamera(Guid cameraId);
        ReadOnlyCollection<Camera> GetCameras(Guid recorderId);
        ReadOnlyCollection<Camera> GetCameras(Guid recorderId, Comparison<Camera> comparison);
        ReadOnlyCollection<Camera> GetCameras(Guid recorderId, IComparer<Camera> comparer);
        Input GetInput(Guid inputId);
        ReadOnlyCollection<Input> GetInputs(Guid recorderId);
        ReadOnlyCollection<Input> GetInputs(Guid recorderId, Comparison<Input> comparison);
        ReadOnlyCollection<Input> GetInputs(Guid recorderId, IComparer<Input> comparer);
        Output GetOutput(Guid outputId);
        ReadOnlyCollection<Output> GetOutputs(Guid recorderId);
        ReadOnlyCollection<Output> GetOutputs(Guid recorderId, Comparison<Output> comparison);
        ReadOnlyCollection<Output> GetOutputs(Guid recorderId, IComparer<Output> comparer);
        Microphone GetMicrophone(Guid microphoneId);
        ReadOnlyCollection<Microphone> GetMicrophones(Guid recorderId);
        ReadOnlyCollection<Microphone> GetMicrophones(Guid recorderId, Comparison<Microphone> comparison);
        ReadOnlyCollection<Microphone> GetMicrophones(Guid recorderId, IComparer<Microphone> comparer);
        Speaker GetSpeaker(Guid speakerId);
        ReadOnlyCollection<Speaker> GetSpeakers(Guid recorderId);
        ReadOnlyCollection<Speaker> GetSpeakers(Guid recorderId, Comparison<Speaker> comparison);
        ReadOnlyCollection<Speaker> GetSpeakers(Guid recorderId, IComparer<Speaker> comparer);
        CameraGroup GetCameraGroup(Guid serverId, Guid groupId);
        List<CameraGroup> GetCameraGroups(Guid serverId);
        List<CameraGroup> GetAllCameraGroups(Guid serverId);
        InputGroup GetInputGroup(Guid serverId, Guid groupId);
        List<OutputGroup> GetOutputGroups(Guid serverId);
        OutputGroup GetOutputGroup(Guid serverId, Guid groupId);
        List<EventTypeGroup> GetEventTypeGroups(Guid serverId);
        List<MicrophoneGroup> GetMicrophoneGroups(Guid serverId);
        MicrophoneGroup GetMicrophoneGroup(Guid serverId, Guid groupId);
        List<SpeakerGroup> GetSpeakerGroups(Guid serverId);
        SpeakerGroup GetSpeakerGroup(Guid serverId, Guid groupId);
        List<MetadataDeviceGroup> GetMetadataDeviceGroups(Guid serverId);
        MetadataDeviceGroup GetMetadataDeviceGroup(Guid serverId, Guid groupId);
        ReadOnlyCollection<ServiceRegistration> GetServiceRegistrations(Guid serverId);
        ReadOnlyCollection<ServiceRegistration> GetServiceRegistrations(Guid serverId, Guid serviceType);
        OfflineSourceInfo GetOfflineSource(Guid sourceId);
        Hardware GetHardware(Guid hardwareId);
        ReadOnlyCollection<Hardware> GetHardwareFromRecorder(Guid recorderId);
        ReadOnlyCollection<Hardware> GetHardwareFromRecorder(Guid recorderId, Comparison<Hardware> comparison);
        ReadOnlyCollection<Hardware> GetHardwareFromRecorder(Guid recorderId, IComparer<Hardware> comparer);
        MetadataDevice GetMetadataDevice(Guid metadataId);
        ReadOnlyCollection<MetadataDevice> GetMetadataDeviceFromRecorder(Guid recorderId);
        ReadOnlyCollection<MetadataDevice> GetMetadataDeviceFromRecorder(Guid recorderId, Comparison<MetadataDevice> comparison);
        ReadOnlyCollection<MetadataDevice> GetMetadataDeviceFromRecorder(Guid recorderId, IComparer<MetadataDevice> comparer);
        void AddConfiguration(IServerInfo serverInfo);
        void RemoveConfiguration(IServerInfo serverInfo);
        void AddMapping(VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo mappingInfo, Guid serverId);
        void RemoveDeviceMapping(Guid deviceId);
        void RemoveDevice(Guid deviceId);
        bool IsSourceInUse(Guid sourceId);
        void RenameDevice(Guid deviceId, string name);
        void AddCameraGroup(Guid serverId, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo cameraGroupInfo);
        void AddCamera(VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo cameraInfo, Guid groupId, Guid serverId);
        void AddMicrophoneGroup(Guid serverId, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo microphoneGroupInfo);
        void AddMichrophone(VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo microphoneInfo, Guid groupId, Guid serverId);
        void AddSpeakerGroup(Guid serverId, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo speakerGroupInfo);
        void AddSpeaker(VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo speakerInfo, Guid groupId, Guid serverId);
        void AddMetadataDevice(VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo metadataDeviceInfo, Guid groupId, Guid serverId);
        void AddSource(VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo offlineSourceInfo, Guid serverId, Guid recorderId);
        void UpdateSource(Guid recorderId, Guid sourceId, string[] usefullPaths);
        bool UpdateRecorderInfo(RecorderFailoverInfo newRecorderInfo);
        Guid[] HardwareMoved(Guid hardwareId, Guid sourceRecorderServerId, Guid destinationRecordingServerId);
    }
}
