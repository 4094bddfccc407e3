using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing information about the Management Server's configuration.
    /// </summary>
    public class APIGatewayConfigurationInfo : IConfigurationInfo
    {
        /// <summary>Get/set ServerId</summary>
        public Guid ServerId { get; set; }

        /// <summary>Get/set ServerName</summary>
        public string ServerName { get; set; }

        /// <summary>Get/set Server description</summary>
        public string ServerDescription { get; set; }

        /// <summary>Get/set ServerOptions</summary>
        public IServerOption[] ServerOptions { get; set; }

        /// <summary>Get/set Recorders</summary>
        public IRecorderInfo[] Recorders { get; set; }

        /// <summary>Get/set ApplicationAccess</summary>
        public IApplicationSecurityInfo ApplicationAccess { get; set; }

        /// <summary>Get/set FailoverCheckInterval (0 if not specifed)</summary>
        public int FailoverCheckInterval { get; set; }

        /// <summary>Get/set Licenses (can be empty if no licenses are activated)</summary>
        public ILicenseInfo[] Licenses { get; set; }

        /// <summary>Get/set DeviceMappings (can be empty)</summary>
        public IDeviceMappingInfo[] DeviceMappings { get; set; }

        /// <summary>Get/set Camera groups (can be empty)</summary>
        public ICameraGroupInfo[] CameraGroups { get; set; }

        /// <summary>Get/set Input groups (can be empty)</summary>
        public IInputGroupInfo[] InputGroups { get; set; }

        /// <summary>Get/set Output groups (can be empty)</summary>
        public IOutputGroupInfo[] OutputGroups { get; set; }

        /// <summary>Get/set Microphone groups (can be empty)</summary>
        public IMicrophoneGroupInfo[] MicrophoneGroups { get; set; }

        /// <summary>Get/set Speaker groups (can be empty)</summary>
        public ISpeakerGroupInfo[] SpeakerGroups { get; set; }

        /// <summary>Get/set Metadata device groups (can be empty)</summary>
        public IMetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; }

        /// <summary>Get/set Event groups (can be empty)</summary>
        public IEventTypeGroupInfo[] EventTypeGroups { get; set; }

        /// <summary>Get/set Events (can be empty)</summary>
        public IEventTypeInfo[] EventTypes { get; set; }

        /// <summary>Get/set System Events</summary>
        public ISystemEventTypeInfo[] SystemEventTypes { get; set; }

        /// <summary>Get/set Matrix Monitors</summary>
        public IMatrixMonitorInfo[] MatrixMonitors { get; set; }

        /// <summary>Get/set BookmarkSettings</summary>
        public IBookmarkSettingInfo BookmarkSettings { get; set; }

        /// <summary>Get/set RetentionSettings</summary>
        public IRetentionSettingInfo RetentionSettings { get; set; }
    }
}
