namespace VideoOS.Administration.Client
{
    /// <summary>
    /// The ID for every UI element is specified in the navigation configuration and can convert to an enum.
    /// The creation of this enum is convenient when you register the MeltaLio Management Client with the Management Server, to create static calculated calls for features (such as privileges)
    /// </summary>
    public static class UIElementIds
    {
        /// <summary>
        /// 15000 - Cameras Info.
        /// </summary>
        public const string CamerasInfo = "CamerasInfo";
        
        /// <summary>
        /// 15000 - Cameras setting.
        /// </summary>
        public const string CamerasSettings = "CamerasSettings";
        
        /// <summary>
        /// 15000 - Cameras streams.
        /// </summary>
        public const string CamerasStreams = "CamerasStreams";
        
        /// <summary>
        /// 15000 - Cameras record.
        /// </summary>
        public const string CamerasRecord = "CamerasRecord";
        
        /// <summary>
        /// 15000 - Cameras PanTiltZoom presets.
        /// </summary>
        public const string CamerasPTZpresets = "CamerasPTZpresets";
        
        /// <summary>
        /// 15000 - Cameras PanTiltZoom patrolling.
        /// </summary>
        public const string CamerasPTZpatrolling = "CamerasPTZpatrolling";

        /// <summary>
        /// 15000 - Cameras 360 Lens
        /// </summary>
        public const string Cameras360Lens = "Cameras360Lens";
        
        /// <summary>
        /// 15000 - Cameras events.
        /// </summary>
        public const string CamerasEvents = "CamerasEvents";
        
        /// <summary>
        /// 15000 - Cameras client.
        /// </summary>
        public const string CamerasClient = "CamerasClient";

        /// <summary>
        /// 15000 - Cameras PrivacyMask.
        /// </summary>
        public const string CamerasPrivacyMask = "CamerasPrivacyMask";

        /// <summary>
        /// 16000 - Cameras Motion.
        /// </summary>
        public const string CamerasMotion = "CamerasMotion";

        /// <summary>
        /// 16000 - AudioInput Info.
        /// </summary>
        public const string AudioInputInfo = "AudioInputInfo";
        
        /// <summary>
        /// 16000 - AudioInput settings.
        /// </summary>
        public const string AudioInputSettings = "AudioInputSettings";
        
        /// <summary>
        /// 16000 - AudioInput Record.
        /// </summary>
        public const string AudioInputRecord = "AudioInputRecord";
        
        /// <summary>
        /// 16000 - AudioInput events.
        /// </summary>
        public const string AudioInputEvents = "AudioInputEvents";
        
        /// <summary>
        /// 17000 - AudioOutput Info.
        /// </summary>
        public const string AudioOutputInfo = "AudioOutputInfo";
        
        /// <summary>
        /// 17000 - AudioOutput settings.
        /// </summary>
        public const string AudioOutputSettings = "AudioOutputSettings";
        
        /// <summary>
        /// 17000 - AudioOutput Record.
        /// </summary>
        public const string AudioOutputRecord = "AudioOutputRecord";
        
        /// <summary>
        /// 17000 - AudioOutput events.
        /// </summary>
        public const string AudioOutputEvents = "AudioOutputEvents";

        /// <summary>
        /// 45000 - Metadata Info.
        /// </summary>
        public const string MetadataInfo = "MetadataInfo";

        /// <summary>
        /// 45000 - Metadata settings.
        /// </summary>
        public const string MetadataSettings = "MetadataSettings";

        /// <summary>
        /// 45000 - Metadata Record.
        /// </summary>
        public const string MetadataRecord = "MetadataRecord";

        /// <summary>
        /// 45000 - Metadata events.
        /// </summary>
        public const string MetadataEvents = "MetadataEvents";


        /// <summary>
        /// 18000 - Inputs Info.
        /// </summary>
        public const string InputsInfo = "InputsInfo";
        
        /// <summary>
        /// 18000 - Inputs settings.
        /// </summary>
        public const string InputsSettings = "InputsSettings";
        
        /// <summary>
        /// 18000 - Inputs events.
        /// </summary>
        public const string InputsEvents = "InputsEvents";
        
        /// <summary>
        /// 19000 - Outputs Info.
        /// </summary>
        public const string OutputsInfo = "OutputsInfo";
        
        /// <summary>
        /// 19000 - Outputs settings.
        /// </summary>
        public const string OutputsSettings = "OutputsSettings";
        
        /// <summary>
        /// 4100 - Tools menu.
        /// </summary>
        public const string ToolsMenu = "ToolsMenu";
        
        /// <summary>
        /// 4100 - Tools menu registered services.
        /// </summary>
        public const string ToolsMenuRegisteredServices = "ToolsMenuRegisteredServices";

        /// <summary>
        /// 4100 - Tools menu effective roles.
        /// </summary>
        public const string ToolsMenuEffectiveRoles = "ToolsMenuEffectiveRoles";

        /// <summary>
        /// 4100 - Tools menu options.
        /// </summary>
        public const string ToolsMenuOptions = "ToolsMenuOptions";

        /// <summary>
        /// 4322 - Federated sites.
        /// </summary>
        public const string FederatedSites = "FederatedSites";

        /// <summary>
        /// 62000 - DRARIVEL plugin Tab plugin.
        /// </summary>
        public const string DRARIVELTabPlugin = "DRARIVELTabPlugin";

        /// <summary>
        /// 4400 - DeviceGroup Info.
        /// </summary>
        public const string DeviceGroupInfo = "DeviceGroupInfo";

        /// <summary>
        /// Failover group Info.
        /// </summary>
        public const string FailoverGroupInfo = "FailoverGroupInfo";

        /// <summary>
        /// 5000 - NetworkRecorder network.
        /// </summary>
        public const string RecorderNetwork = "RecorderNetwork";
        
        /// <summary>
        /// 5000 - Recorder info.
        /// </summary>
        public const string RecorderInfo = "RecorderInfo";
        
        /// <summary>
        /// 5000 - Recorder multicast.
        /// </summary>
        public const string RecorderMulticast = "RecorderMulticast";
        
        /// <summary>
        /// 5000 - Recorder storage.
        /// </summary>
        public const string RecorderStorage = "RecorderStorage";

        /// <summary>
        /// 7203 - HardwareInfo.
        /// </summary>
        public const string HardwareInfo = "HardwareInfo";

        /// <summary>
        /// 6121 - Remote retrival.
        /// </summary>
        public const string HardwareRemoteRetrieval = "HardwareRemoteRetrieval";

        /// <summary>
        /// 10000 - HardwareEvents.
        /// </summary>
        public const string HardwareEvents = "HardwareEvents";

        /// <summary>
        /// 11200 - External recorder.
        /// </summary>
        public const string ExternalRecorder = "ExternalRecorder";

        /// <summary>
        /// 8006 - System logs.
        /// </summary>
        public const string LogServerSystemLogs = "LogServerSystemLogs";

        /// <summary>
        /// 8006 - Audit Logs.
        /// </summary>
        public const string LogServerAuditLogs = "LogServerAuditLogs";

        /// <summary>
        /// 8006 - Rule Logs.
        /// </summary>
        public const string LogServerRuleLogs = "LogServerRuleLogs";
    }
}
