using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Shared.ServerAPI.Interface.ServerAPI
{
    //Definitions of the Business Layer Data

    /// <summary>The interface of application security</summary>
    public interface IApplicationSecurityInfo
    {
        /// <summary>Security over application (SmartClient)</summary>
        ISmartClientSecurityInfo SmartClientSecurity { get; set; }
    }

    /// <summary>Bookmark</summary>
    public interface IBookmark
    {
        /// <summary>Bookmark id</summary>
        Guid Id { get; set; }

        /// <summary>Bookmark device id</summary>
        Guid DeviceId { get; set; }

        /// <summary>Bookmark reference</summary>
        string Reference { get; set; }

        /// <summary>Bookmark header</summary>
        string Header { get; set; }

        /// <summary>Bookmark description</summary>
        string Description { get; set; }

        /// <summary>Bookmark user</summary>
        string User { get; set; }

        /// <summary>Bookmark time begin</summary>
        DateTime TimeBegin { get; set; }

        /// <summary>Bookmark time triggered</summary>
        DateTime TimeTrigged { get; set; }

        /// <summary>Bookmark time end</summary>
        DateTime TimeEnd { get; set; }
    }

    /// <summary>Bookmark reference</summary>
    public interface IBookmarkReference
    {
        /// <summary>Bookmark reference</summary>
        string Reference { get; set; }

        /// <summary>Bookmark time associated with reference</summary>
        DateTime Time { get; set; }
    }

    /// <summary>Interface containing bookmark information</summary>
    public interface IBookmarkSettingInfo
    {
        /// <summary>Default pre-event duration (seconds)</summary>
        int DefaultPreTimeSec { get; set; }

        /// <summary>Default post-event duration (seconds)</summary>
        int DefaultPostTimeSec { get; set; }
    }

    /// <summary>Group within a camera group</summary>
    public interface ICameraGroupInfo : IGroupInfo
    {
        /// <summary>Camera groups within this group</summary>
        ICameraGroupInfo[] CameraGroups { get; set; }

        /// <summary>Cameras within this group</summary>
        Guid[] Cameras { get; set; }
    }

    /// <summary>Interface containing a camera information</summary>
    public interface ICameraInfo : IMediaDeviceInfo
    {
        /// <summary>Maximum FPS the camera will support</summary>
        double MaxFPS { get; set; }

        /// <summary>True if this camera supports browsable streams</summary>
        bool BrowsableStream { get; set; }

        /// <summary>Available streams on this camera</summary>
        IStreamInfo[] Streams { get; set; }

        /// <summary>Security over camera</summary>
        ICameraSecurityInfo CameraSecurity { get; set; }

        /// <summary>Ptz settings for camera</summary>
        IPtzInfo PtzSettings { get; set; }

        /// <summary>Ipix/LUX settings for camera</summary>
        IIpixInfo IpixSettings { get; set; }

        /// <summary>IPanoramicLensInfo settings for camera</summary>
        IPanoramicLensInfo PanoramicLensSettings { get; set; }
    }

    /// <summary>The interface of a camera security</summary>
    public interface ICameraSecurityInfo
    {
        /// <summary>Able to use live for camera</summary>
        bool Live { get; set; }

        /// <summary>Able to use browse for camera</summary>
        bool Browse { get; set; }

        /// <summary>Able to use export for camera in recording server standard format (AVI like)</summary>
        bool ExportAvi { get; set; }

        /// <summary>Able to use export for camera in recording server standard format (JPEG images)</summary>
        bool ExportJpeg { get; set; }

        /// <summary>Able to use smart search for camera</summary>
        bool SmartSearch { get; set; }

        /// <summary>Able to get sequence info from camera</summary>
        bool GetSequences { get; set; }

        /// <summary>Able to use export database for camera</summary>
        bool ExportDatabase { get; set; }

        /// <summary>Able to start recording from recording server on camera</summary>
        bool StartRecording { get; set; }

        /// <summary>Able to stop recording from recording server on camera</summary>
        bool StopRecording { get; set; }

        /// <summary>Ptz security on camera</summary>
        IPtzSecurityInfo PtzSecurity { get; set; }

        /// <summary>Security to view bookmarks</summary>
        bool BookmarkView { get; set; }

        /// <summary>Security to add bookmarks</summary>
        bool BookmarkAdd { get; set; }

        /// <summary>Security to edit bookmarks</summary>
        bool BookmarkEdit { get; set; }

        /// <summary>Security to delete bookmarks</summary>
        bool BookmarkDelete { get; set; }

        /// <summary>Security to manage list of presets</summary>
        bool ManagePresets { get; set; }

        /// <summary>Security to manage patrolling profiles</summary>
        bool ManagePatrollingProfiles { get; set; }

        /// <summary>Security to retrieve edge recordings</summary>
        bool RetrieveEdgeRecordings { get; set; }

        /// <summary>Security to create a retention setting</summary>
        bool RetentionCreate { get; set; }

        /// <summary>Security to remove a retention setting</summary>
        bool RetentionRemove { get; set; }

        /// <summary>Security to view a retention setting</summary>
        bool RetentionView { get; set; }
    }

    /// <summary>Interface containing all data about capabilities</summary>
    public interface ICapabilityInfo
    {
        /// <summary>Capability identifier. Unique ID for capabilities communicated with the driver.</summary>
        Guid CapabilityId { get; set; }

        /// <summary>Capability name.</summary>
        string Name { get; set; }

        /// <summary>Absolute setPTZ supporting this capability.</summary>
        bool Absolute { get; set; }

        /// <summary>Relative setPTZ supporting this capability.</summary>
        bool Relative { get; set; }

        /// <summary>Start setPTZ supporting this capability.</summary>
        bool Start { get; set; }

        /// <summary>Stop setPTZ supporting this capability.</summary>
        bool Stop { get; set; }

        /// <summary>Speed setPTZ supporting this capability.</summary>
        bool Speed { get; set; }

        /// <summary>Automatic setPTZ supporting this capability.</summary>
        bool Automatic { get; set; }
    }

    /// <summary>Interface containing configuration information</summary>
    public interface IConfigurationInfo
    {
        /// <summary>Management server id (primary server id)</summary>
        Guid ServerId { get; set; }

        /// <summary>Server name</summary>
        String ServerName { get; set; }

        /// <summary>Server Description</summary>        
        String ServerDescription { get; set; }

        /// <summary>Server options</summary>
        IServerOption[] ServerOptions { get; set; }

        /// <summary>Recorders within the organization</summary>
        IRecorderInfo[] Recorders { get; set; }

        /// <summary>Application (SmartClient) security</summary>
        IApplicationSecurityInfo ApplicationAccess { get; set; }

        /// <summary>Number of seconds between checking for failover connection</summary>
        int FailoverCheckInterval { get; set; }

        /// <summary>Available licenses for product</summary>
        ILicenseInfo[] Licenses { get; set; }

        /// <summary>Device mappings defining Bus24 and IPIX linkage between devices</summary>
        IDeviceMappingInfo[] DeviceMappings { get; set; }

        /// <summary>Camera groups</summary>
        ICameraGroupInfo[] CameraGroups { get; set; }

        /// <summary>Input groups</summary>
        IInputGroupInfo[] InputGroups { get; set; }

        /// <summary>Output groups</summary>
        IOutputGroupInfo[] OutputGroups { get; set; }

        /// <summary>Microphone groups</summary>
        IMicrophoneGroupInfo[] MicrophoneGroups { get; set; }

        /// <summary>Speaker groups</summary>
        ISpeakerGroupInfo[] SpeakerGroups { get; set; }

        /// <summary>MetadataDevice groups</summary>
        IMetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; }

        /// <summary>Event type groups</summary>
        IEventTypeGroupInfo[] EventTypeGroups { get; set; }

        /// <summary>Event types</summary>
        IEventTypeInfo[] EventTypes { get; set; }

        /// <summary>System event types</summary>
        ISystemEventTypeInfo[] SystemEventTypes { get; set; }

        /// <summary>Matrix monitors, a list of all monitors registered as Matrix recipients</summary>
        IMatrixMonitorInfo[] MatrixMonitors { get; set; }

        /// <summary>Bookmark configuration</summary>
        IBookmarkSettingInfo BookmarkSettings { get; set; }

        /// <summary>Retention settings</summary>
        IRetentionSettingInfo RetentionSettings { get; set; }
    }

    /// <summary>The interface of a device</summary>
    public interface IDeviceInfo
    {
        /// <summary>GUID of recorder</summary>
        Guid RecorderId { get; set; }

        /// <summary>GUID of device</summary>
        Guid DeviceId { get; set; }

        /// <summary>GUID of hardware</summary>
        Guid HardwareId { get; set; }

        /// <summary>Name of device</summary>
        string Name { get; set; }

        /// <summary>Description of device</summary>
        string Description { get; set; }

        /// <summary>Keyboard shortcut of device</summary>
        string Shortcut { get; set; }

        /// <summary>The zero based numerical indexed created when device is picked up from driver. Used to access the plug-in parameters built by IDeviceDriverSettings.GetDeviceTypesBuiltin.</summary>
        int DeviceIndex { get; set; }

        /// <summary>The coordinates of the device, format is {latitude},{longitude}., the formatting uses en-US as format.</summary>
        string GisPoint { get; set; }

        /// <summary>Short name of device</summary>
        string ShortName { get; set; }

        /// <summary>Index of the icon for device in the DeviceIcons.DefaultIconsImageList</summary>
        int Icon { get; set; }

        /// <summary>Coverage Direction</summary>
        double CoverageDirection { get; set; }

        /// <summary>Coverage Depth</summary>
        double CoverageDepth { get; set; }

        /// <summary>Coverage Field of View</summary>
        double CoverageFieldOfView { get; set; }
    }

    /// <summary>Information about device mapping. Devices IDs are GUIDs</summary>
    public interface IDeviceMappingInfo
    {
        /// <summary>Type A (camera) device</summary>
        Guid DeviceA { get; set; }

        /// <summary>Type B (camera) associated to type A (camera)</summary>
        Guid DeviceB { get; set; }
    }

    /// <summary>Contains groups of event types.</summary>
    public interface IEventTypeGroupInfo : IGroupInfo
    {
        /// <summary>EventType groups within this group</summary>
        IEventTypeGroupInfo[] EventTypeGroups { get; set; }

        /// <summary>EventTypes within this group</summary>
        Guid[] EventTypes { get; set; }
    }

    /// <summary>Describes an event type. An event type is a trigger that can trigger a rule.</summary>
    public interface IEventTypeInfo
    {
        /// <summary>EventType ID</summary>
        Guid EventTypeId { get; set; }

        /// <summary>EventType name</summary>
        string Name { get; set; }

        /// <summary>EventTypeDescription</summary>
        string Description { get; set; }
    }

    /// <summary>Group of devices. Belongs to an organization</summary>
    public interface IGroupInfo
    {
        /// <summary>Group identifier</summary>
        Guid GroupId { get; set; }

        /// <summary>Group name</summary>
        string Name { get; set; }

        /// <summary> Group description </summary>
        string Description { get; set; }
    }

    /// <summary>Interface containing hardware information</summary>
    public interface IHardwareInfo
    {
        /// <summary>Hardware GUID</summary>
        Guid HardwareId { get; set; }

        /// <summary>Devices reading the hardware</summary>
        Guid[] DeviceIds { get; set; }

        /// <summary>Recorder reading hardware</summary>
        Guid RecorderId { get; set; }

        /// <summary>Hardware name</summary>
        string Name { get; set; }

        /// <summary>Hardware description</summary>
        string Description { get; set; }

        /// <summary>Uri of hardware</summary>
        string Uri { get; set; }

        /// <summary>Interconnected to Master Rule</summary>
        bool Interconnected { get; set; }
    }

    /// <summary>Interface containing the information on the Ipix Hemisphere</summary>
    public interface IHemisphereInfo
    {
        /// <summary>Radius of the Hemisphere ellipse on the X axis of the source image</summary>
        double RadiusX { get; set; }

        /// <summary>Radius of the Hemisphere ellipse on the Y axis of the source image</summary>
        double RadiusY { get; set; }

        /// <summary>Center of the Ipix Hemisphere on the image circle on the X axis. Values are from 0.0 - 1.0</summary>
        double CenterX { get; set; }

        /// <summary>Center of the Ipix Hemisphere on the image circle on the Y axis. Values are from 0.0 - 1.0</summary>
        double CenterY { get; set; }
    }

    /// <summary>The ImmerVision parameters as SOAP types</summary>
    public interface IImmerVisionInfo
    {
        /// <summary>RPL file name</summary>
        string LensProfileRpl { get; set; }

        /// <summary>ProfileName</summary>
        string LensProfileName { get; set; }

        /// <summary>ProfileData</summary>
        string LensProfileData { get; set; }

        /// <summary>Lens profiles field of view in radians.</summary>
        double LensProfileFieldOfView { get; set; }
    }

    /// <summary>Contains groups of input. Groups can contain both output and groups of inputs.</summary>
    public interface IInputGroupInfo : IGroupInfo
    {
        /// <summary>Input groups within this group</summary>
        IInputGroupInfo[] InputGroups { get; set; }

        /// <summary>Inputs within this group</summary>
        Guid[] Inputs { get; set; }
    }

    /// <summary>Interface containing an input information</summary>
    public interface IInputInfo : IDeviceInfo
    {
        /// <summary>Security over input</summary>
        IInputSecurityInfo InputSecurity { get; set; }
    }

    /// <summary>The interface of a input security</summary>
    public interface IInputSecurityInfo
    {
        /// <summary>Able to read input status</summary>
        bool ReadInput { get; set; }
    }

    /// <summary>The IPIX parameters as SOAP types</summary>
    public interface IIpixInfo
    {
        /// <summary>Enable ipix. Should always be true</summary>
        bool IpixEnabled { get; set; }

        /// <summary>Area of the Ipix Hemisphere on the source image</summary>
        IHemisphereInfo Hemisphere { get; set; }

        /// <summary>Home Position of the camera in Ipix coordinate space</summary>
        IPositionInfo Homeposition { get; set; }

        /// <summary>Camera is Ceiling Mounted</summary>
        bool CeilingMounted { get; set; }
    }

    /// <summary>Interface containing collected key and values</summary>
    public interface IKeyValue
    {
        /// <summary>Key of key-value pair</summary>
        string Key { get; set; }

        /// <summary>Value of key-value pair</summary>
        string Value { get; set; }
    }

    /// <summary>Interface containing license information</summary>
    public interface ILicenseInfo
    {
        /// <summary>License identifier</summary>
        Guid LicenseId { get; set; }

        /// <summary>License data</summary>
        string Data { get; set; }
    }

    /// <summary>List of matrix monitors configured on a server</summary>
    public interface IMatrixMonitorInfo
    {
        /// <summary>The server unique ID</summary>
        Guid MatrixMonitorId { get; set; }

        /// <summary>The display name of the monitor</summary>
        string DisplayName { get; set; }
    }

    /// <summary>Interface containing a media device information</summary>
    public interface IMediaDeviceInfo : IDeviceInfo
    {
        /// <summary>Tracks available on device</summary>
        ITrackInfo[] Tracks { get; set; }

        /// <summary>Multicast is enable on device</summary>
        bool MulticastEnabled { get; set; }

        /// <summary>Player supports edge storage on device</summary>
        bool EdgeStorageSupported { get; set; }

        /// <summary>Player can fetch and play back recordings from edge storage on device</summary>
        bool EdgeStoragePlayback { get; set; }

        /// <summary>The duration (Seconds) after which a manual recording is automatically stopped.</summary>
        int StopManualRecordingSeconds { get; set; }
    }

    /// <summary>Group within metadata device group</summary>
    public interface IMetadataDeviceGroupInfo : IGroupInfo
    {
        /// <summary>MetadataDevice groups within this group</summary>
        IMetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; }

        /// <summary>MetadataDevices within this group</summary>
        Guid[] MetadataDevices { get; set; }
    }

    /// <summary>A MetadataDevice recieving meta data from device to display, record or use for notification.</summary>
    public interface IMetadataDeviceInfo : IMediaDeviceInfo
    {
        /// <summary>Security over meta data device</summary>
        IMetadataDeviceSecurityInfo MetadataDeviceSecurity { get; set; }

        /// <summary>Array of MetadataTypeInfo structs containing names of the metadata types on this device.</summary>
        IMetadataTypeInfo[] MetadataTypes { get; set; }
    }

    /// <summary>The interface of a meta data security</summary>
    public interface IMetadataDeviceSecurityInfo
    {
        /// <summary>Security to use browse for device</summary>
        bool Browse { get; set; }

        /// <summary>Able to use export database for device</summary>
        bool ExportDatabase { get; set; }

        /// <summary>Able to get sequence info from device</summary>
        bool GetSequences { get; set; }

        /// <summary>Able to use live for device</summary>
        bool Live { get; set; }

        /// <summary>Security to retrieve edge recordings</summary>
        bool RetrieveEdgeRecordings { get; set; }

        /// <summary>Security to create a retention setting</summary>
        bool RetentionCreate { get; set; }

        /// <summary>Security to remove a retention setting</summary>
        bool RetentionRemove { get; set; }

        /// <summary>Security to view a retention setting</summary>
        bool RetentionView { get; set; }

        /// <summary>Able to start recording from recording server on device</summary>
        bool StartRecording { get; set; }

        /// <summary>Able to stop recording from recording server on device</summary>
        bool StopRecording { get; set; }
    }

    /// <summary>Data for a particular metadata type.</summary>
    public interface IMetadataTypeInfo
    {
        /// <summary>GUID representing the type internally. Should not be displayed to the user.</summary>
        Guid Id { get; set; }

        /// <summary>String representing the metadata type (not localized).</summary>
        string Name { get; set; }

        /// <summary>GUID representing the type internally when used in matrix. Should not be displayed to the user.</summary>
        Guid DisplayId { get; set; }

        /// <summary>String representing the metadata type (localized) to be used in matrix.</summary>
        string DisplayName { get; set; }

        /// <summary>Duration the meta data is valid. 0 = The duration is undefined and it is not shown in Smart Clients. -1 = Duration is indefinite.</summary>
        int ValidTime { get; set; }
    }

    /// <summary>Contains groups of microphones.</summary>
    public interface IMicrophoneGroupInfo : IGroupInfo
    {
        /// <summary>Microphone groups within this group</summary>
        IMicrophoneGroupInfo[] MicrophoneGroups { get; set; }

        /// <summary>Microphones within this group</summary>
        Guid[] Microphones { get; set; }
    }

    /// <summary>Describes a microphone.</summary>
    public interface IMicrophoneInfo : IMediaDeviceInfo
    {
        /// <summary>Security over input</summary>
        IMicrophoneSecurityInfo MicrophoneSecurity { get; set; }
    }

    /// <summary>Contains the security informations for one microphone</summary>
    public interface IMicrophoneSecurityInfo
    {
        /// <summary>Security to use live for microphone</summary>
        bool Live { get; set; }

        /// <summary>Security to use browse for microphone</summary>
        bool Browse { get; set; }

        /// <summary>Security to get sequence information from microphone</summary>
        bool GetSequences { get; set; }

        /// <summary>Security to use export database for microphone</summary>
        bool ExportDatabase { get; set; }

        /// <summary>Security to view bookmarks</summary>
        bool BookmarkView { get; set; }

        /// <summary>Security to add bookmarks</summary>
        bool BookmarkAdd { get; set; }

        /// <summary>Security to edit bookmarks</summary>
        bool BookmarkEdit { get; set; }

        /// <summary>Security to delete bookmarks</summary>
        bool BookmarkDelete { get; set; }

        /// <summary>Security to retrieve edge recordings</summary>
        bool RetrieveEdgeRecordings { get; set; }

        /// <summary>Security to create a retention setting</summary>
        bool RetentionCreate { get; set; }

        /// <summary>Security to remove a retention setting</summary>
        bool RetentionRemove { get; set; }

        /// <summary>Security to view a retention setting</summary>
        bool RetentionView { get; set; }

        /// <summary>Security to start recording for device</summary>
        bool StartRecording { get; set; }

        /// <summary>Security to stop recording for device</summary>
        bool StopRecording { get; set; }
    }

    /// <summary>Contains groups of output. Groups can contain both output and groups of outputs.</summary>
    public interface IOutputGroupInfo : IGroupInfo
    {
        /// <summary>Output groups within this group</summary>
        IOutputGroupInfo[] OutputGroups { get; set; }

        /// <summary>Outputs within this group</summary>
        Guid[] Outputs { get; set; }
    }

    /// <summary>Interface containing an output information</summary>
    public interface IOutputInfo : IDeviceInfo
    {
        /// <summary>Security over output</summary>
        IOutputSecurityInfo OutputSecurity { get; set; }
    }

    /// <summary>The interface of a output security</summary>
    public interface IOutputSecurityInfo
    {
        /// <summary>Able to activate output</summary>
        bool Activate { get; set; }
    }

    /// <summary>Contains the panoramic lens settings of a camera.</summary>
    public interface IPanoramicLensInfo
    {
        /// <summary>Are the panoramic lens enabled</summary>
        bool PanoramicLensEnabled { get; set; }

        /// <summary>Type of panoramic lens</summary>
        string PanoramicLensType { get; set; }

        /// <summary>Describe how the camera is mounted. Possible values: CeilingMount, WallMount, FloorMount</summary>
        string CameraMount { get; set; }

        /// <summary>Contains the ImmerVision settings for definition and unwarping of the image</summary>
        IImmerVisionInfo ImmerVision { get; set; }
    }

    /// <summary>Interface containing the PTZ position</summary>
    public interface IPositionInfo
    {
        /// <summary>Pan position</summary>
        double Pan { get; set; }

        /// <summary>Tilt position</summary>
        double Tilt { get; set; }

        /// <summary>Zoom position</summary>
        double Zoom { get; set; }
    }

    /// <summary>Interface containing PTZ preset position information for transfer to/from the server</summary>
    public interface IPresetInfo
    {
        /// <summary>Preset name</summary>
        string Name { get; set; }

        /// <summary>Preset position</summary>
        IPositionInfo Position { get; set; }

        /// <summary>Preset shortcut. Number from 1 - 99</summary>
        string Shortcut { get; set; }

        /// <summary>Preset Id</summary>
        Guid Id { get; set; }

        /// <summary>Preset locked</summary>
        bool Locked { get; set; }
    }

    /// <summary>Holds information about the product</summary>
    public interface IProductInfo
    {
        /// <summary>Name of product</summary>
        string ProductName { get; set; }

        /// <summary>Product line identifier</summary>
        Guid ProductLine { get; set; }

        /// <summary>Product code</summary>
        int ProductCode { get; set; }

        /// <summary>Identifier unique for the vendor</summary>
        Guid VendorId { get; set; }

        /// <summary>Identifier unique for the sub product</summary>
        Guid SubProduct { get; set; }

        /// <summary>Major version of the product, i.e version &lt;major&gt;.&lt;minor&gt;.&lt;service&gt;.&lt;patch&gt;, as in 3.6.21.123</summary>
        string MajorVersion { get; set; }

        /// <summary>Minor version of the product, i.e version &lt;major&gt;.&lt;minor&gt;.&lt;service&gt;.&lt;patch&gt;, as in 3.6.21.123</summary>
        string MinorVersion { get; set; }

        /// <summary>Service version of the product, i.e version &lt;major&gt;.&lt;minor&gt;.&lt;service&gt;.&lt;patch&gt;, as in 3.6.21.123</summary>
        string ServiceVersion { get; set; }

        /// <summary>Build configuration. Not formally specified or intended for human end user deduction, but typically the lowest common denominator in combination with version specified</summary>
        string BuildConfiguration { get; set; }

        /// <summary>Build number. Not formally specified or intended for human end user deduction, but typically the lowest common denominator in combination with version specified</summary>
        string BuildNumber { get; set; }

        /// <summary>Build date. Not formally specified or intended for human end user deduction, but typically the lowest common denominator in combination with version specified</summary>
        DateTime BuildDate { get; set; }
    }

    /// <summary>Interface containing PTZ information</summary>
    public interface IPtzInfo
    {
        /// <summary>PTZ is enable on camera</summary>
        bool PtzEnabled { get; set; }

        /// <summary>Edit Presets enable on camera</summary>
        bool EditPreset { get; set; }

        /// <summary>Presets to use on camera</summary>
        IPresetInfo[] Presets { get; set; }

        /// <summary>Supported capabilities on ptz camera</summary>
        ICapabilityInfo[] Capabilities { get; set; }

        /// <summary>Supported camera-capability center on position in view</summary>
        bool IsCenterOnPositionInViewSupported { get; set; }

        /// <summary>Supported camera-capability center and zoom to a rectangle bounding box</summary>
        bool IsPtzCenterAndZoomToRectangleSupported { get; set; }

        /// <summary>Supported camera-capability PTZ home</summary>
        bool IsPtzHomeSupported { get; set; }

        /// <summary>Supported camera-capability PTZ diagonal zoom in and zoom out</summary>
        bool IsPtzDiagonalSupported { get; set; }
    }

    /// <summary>Security of ptz cameras</summary>
    public interface IPtzSecurityInfo
    {
        /// <summary>Manual control on camera</summary>
        bool ManualControl { get; set; }

        /// <summary>Preset control on camera</summary>
        bool PresetControl { get; set; }

        /// <summary>Reserve control on camera</summary>
        bool ReserveControl { get; set; }
    }

    /// <summary>Describes a recorder. A recorder is a physical machine that has devices registered on it</summary>
    public interface IRecorderInfo
    {
        /// <summary>Recorder ID</summary>
        Guid RecorderId { get; set; }

        /// <summary>Recorder name</summary>
        string Name { get; set; }

        /// <summary>Recorder description</summary>
        string Description { get; set; }

        /// <summary>DNS name or ip address of the recorder</summary>
        string HostName { get; set; }

        /// <summary>Uri of the webinterface on the recording server</summary>
        string WebServerUri { get; set; }

        /// <summary>TimeZone name the server is in</summary>
        string TimeZoneName { get; set; }

        /// <summary>Total recording time before we have to close files</summary>
        int DefaultRecordingTimeSeconds { get; set; }

        /// <summary>XML encoding</summary>
        string XmlEncoding { get; set; }

        /// <summary>Last modified time of recorder information (configuration). In UTC.</summary>
        DateTime LastModified { get; set; }

        /// <summary>Cameras configured on recorder</summary>
        ICameraInfo[] Cameras { get; set; }

        /// <summary>Inputs configured on recorder</summary>
        IInputInfo[] Inputs { get; set; }

        /// <summary>Outputs configured on recorder</summary>
        IOutputInfo[] Outputs { get; set; }

        /// <summary>Microphones configured on recorder</summary>
        IMicrophoneInfo[] Microphones { get; set; }

        /// <summary>Speakers configured on recorder</summary>
        ISpeakerInfo[] Speakers { get; set; }

        /// <summary>MetadataDevices configured on recorder</summary>
        IMetadataDeviceInfo[] MetadataDevices { get; set; }

        /// <summary>Hardware configured on recorder</summary>
        IHardwareInfo[] Hardware { get; set; }

        /// <summary>This method removes a camera from the camera list using its deviceId</summary>
        void RemoveCamera(Guid deviceId);

        /// <summary>This method removes a microphone from the Microphones configured on recorder</summary>
        void RemoveMicrophone(Guid deviceId);

        /// <summary>This method removes a speaker from the Speakers configured on recorder</summary>
        void RemoveSpeaker(Guid deviceId);
    }

    /// <summary>Retention option pairing the retention type and the retention units</summary>
    public interface IRetentionOption
    {
        /// <summary>Retention option type</summary>
        RetentionOptionType RetentionOptionType { get; set; }

        /// <summary>The number of retention units (for days, weeks, months, or years retention options)</summary>
        int RetentionUnits { get; set; }
    }

    /// <summary>Interface containing retention information</summary>
    public interface IRetentionSettingInfo
    {
        /// <summary>Retention options</summary>
        IRetentionOption[] RetentionOptions { get; set; }
    }

    /// <summary>Information about server options</summary>
    public interface IServerOption
    {
        /// <summary>Server option key</summary>
        string Key { get; set; }

        /// <summary>Server option value</summary>
        string Value { get; set; }
    }

    /// <summary>Service endpoint information</summary>
    public interface IServiceEndpoint
    {
        /// <summary>Authentication type to use when connected to this service</summary>
        String authentication { get; set; }

        /// <summary>Description of the service</summary>
        String description { get; set; }

        /// <summary>Name of the service</summary>
        String name { get; set; }

        /// <summary>Address of the service in URI format</summary>
        String uri { get; set; }
    }

    /// <summary>Service information</summary>
    public interface IServiceInfo
    {
        /// <summary>Description of the service</summary>
        String description { get; set; }

        /// <summary>True if the service is enabled</summary>
        bool enabled { get; set; }

        /// <summary>Unique ID of the instance of the service</summary>
        Guid instance { get; set; }

        /// <summary>Name of the service</summary>
        String name { get; set; }

        /// <summary>True if the service is trusted</summary>
        bool trusted { get; set; }

        /// <summary>Class ID of the service for typing</summary>
        Guid type { get; set; }

        /// <summary>An array of addresses of the service in URI format</summary>
        String[] uri { get; set; }

        /// <summary>An list of endpoints supported on the service</summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IServiceEndpoint[] endpoints { get; set; }
    }

    /// <summary>The interface of a smart client security</summary>
    public interface ISmartClientSecurityInfo
    {
        /// <summary>Able to use live on cameras in SmartClient</summary>
        bool SmartClientLive { get; set; }

        /// <summary>Able to use browse on cameras in SmartClient</summary>
        bool SmartClientBrowse { get; set; }

        /// <summary>Able to access setup mode in SmartClient</summary>
        bool SmartClientSetup { get; set; }

        /// <summary>Able to create reports in SmartClient</summary>
        bool SmartClientReport { get; set; }
    }

    /// <summary>Contains groups of speaker.</summary>
    public interface ISpeakerGroupInfo : IGroupInfo
    {
        /// <summary>Speaker groups within this group</summary>
        ISpeakerGroupInfo[] SpeakerGroups { get; set; }

        /// <summary>Speakers within this group</summary>
        Guid[] Speakers { get; set; }
    }

    /// <summary>Describes a speaker.</summary>
    public interface ISpeakerInfo : IMediaDeviceInfo
    {
        /// <summary>Security over device</summary>
        ISpeakerSecurityInfo SpeakerSecurity { get; set; }
    }

    /// <summary>The interface of a speaker security</summary>
    public interface ISpeakerSecurityInfo
    {
        /// <summary>Security to use live for speaker</summary>
        bool Live { get; set; }

        /// <summary>Security to use browse for speaker</summary>
        bool Browse { get; set; }

        /// <summary>Security to use speak on speaker</summary>
        bool Speak { get; set; }

        /// <summary>Security to get sequence information from speaker</summary>
        bool GetSequences { get; set; }

        /// <summary>Security to use export database for speaker</summary>
        bool ExportDatabase { get; set; }

        /// <summary>Security to view bookmarks</summary>
        bool BookmarkView { get; set; }

        /// <summary>Security to add bookmarks</summary>
        bool BookmarkAdd { get; set; }

        /// <summary>Security to edit bookmarks</summary>
        bool BookmarkEdit { get; set; }

        /// <summary>Security to delete bookmarks</summary>
        bool BookmarkDelete { get; set; }

        /// <summary>Security to retrieve edge recordings</summary>
        bool RetrieveEdgeRecordings { get; set; }

        /// <summary>Security to create a retention setting</summary>
        bool RetentionCreate { get; set; }

        /// <summary>Security to remove a retention setting</summary>
        bool RetentionRemove { get; set; }

        /// <summary>Security to view a retention setting</summary>
        bool RetentionView { get; set; }

        /// <summary>Security to start recording for device</summary>
        bool StartRecording { get; set; }

        /// <summary>Security to stop recording for device</summary>
        bool StopRecording { get; set; }
    }

    /// <summary>Describes a stream on a camera</summary>
    public interface IStreamInfo
    {
        /// <summary>Id of stream</summary>
        Guid StreamId { get; set; }

        /// <summary>Name of stream</summary>
        string Name { get; set; }

        /// <summary>If this is the default stream on the camera</summary>
        bool Default { get; set; }
    }

    /// <summary>Describes an output system event type. An event type is a trigger that can trigger a rule.</summary>
    public interface ISystemEventTypeInfo
    {
        /// <summary>EventType ID</summary>
        Guid EventTypeId { get; set; }

        /// <summary>EventType name</summary>
        string Name { get; set; }

        /// <summary>EventTypeDescription</summary>
        string Description { get; set; }

        /// <summary>EventTypeSource</summary>
        EventSource EventSource { get; set; }
    }

    /// <summary>Describes an available track on a device</summary>
    public interface ITrackInfo
    {
        /// <summary>Id of track</summary>
        Guid TrackId { get; set; }

        /// <summary>If this track is edge</summary>
        bool Edge { get; set; }
    }

    /// <summary>Interface containing user information</summary>
    public interface IUserInfo
    {
        /// <summary>Name of user</summary>
        string name { get; set; }

        /// <summary>SID of user</summary>
        string sid { get; set; }
    }

    /// <summary>Retention option type</summary>
    public enum RetentionOptionType
    {
        /// <summary>Retention setting unused</summary>
        Unused = 0,
        /// <summary>Maintain recordings for the specified number of days</summary>
        Days = 1,
        /// <summary>Maintain recordings for the specified number of weeks </summary>
        Weeks = 2,
        /// <summary>Maintain recordings for the specified number of months </summary>
        Months = 3,
        /// <summary>Maintain recordings for the specified number of years</summary>
        Years = 4,
        /// <summary>The user must specify the retention date range</summary>
        UserDefined = 5,
        /// <summary>Retain recordings indefinitely</summary>
        Indefinite = 6
    }

    /// <summary>BusinessLayer translate of Timeline Layer</summary>
    public enum EventSource
    {
        /// <summary>Event source is undefined</summary>
        Undefined = 0,

        /// <summary>Event source is device</summary>
        Device = 1,

        /// <summary>Event source is returning from an external event</summary>
        External = 2,

        /// <summary>Event source is hardware</summary>
        Hardware = 3,

        /// <summary>Event source is recorder</summary>
        Recorder = 4,

        /// <summary>Event source is server</summary>
        Server = 5,

        /// <summary>Event source is system</summary>
        System = 6,

        /// <summary>Event source is internal timer</summary>
        Timer = 7
    }
}
