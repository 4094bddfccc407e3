/*
 * Declares the configuration model returned by the service, with IConfigurationInfo as the root.
 * The root holds server identity and options, an array of IRecorderInfo, licenses, device
 * mappings, and a separate group tree for each device and event kind. Each group interface adds
 * two things to IGroupInfo: a nested array of its own type and an array of member Guid values. A
 * group tree is therefore walked recursively, and its members appear only as ids. Device
 * descriptions derive from IDeviceInfo and refer to their recorder and hardware through Guid
 * properties, not object references. Camera and microphone descriptions add sets of security
 * flags, and cameras also add PTZ, Ipix and panoramic lens settings.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using System.ServiceModel;
using static VideoOS.Platform.SDK.Environment;
using VideoOS.Platform.Util;

#pragma warning disable 1591

namespace VideoOS.Platform.SDK.Interface
{
    /// <remarks/>
    public interface IConfigurationInfo
    {
        /// <remarks/>
        IRetentionSettingInfo RetentionSettings { get; set; }

        /// <remarks/>
        IMetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; }

        /// <remarks/>
        System.Guid ServerId
        {
            get;
            set;
        }

        /// <remarks/>
        string ServerName
        {
            get;
            set;
        }

        /// <remarks/>
        string ServerDescription
        {
            get;
            set;
        }

        /// <remarks/>
        IServerOption[] ServerOptions
        {
            // Options arrive as an array of key/value pairs, so nothing stops two entries from
            // sharing a Key. A lookup must decide which entry wins, and a key that is absent
            // simply has no entry.
            get;
            set;
        }

        /// <remarks/>
        IRecorderInfo[] Recorders
        {
            // The device objects themselves sit only in these recorders' arrays. The group
            // interfaces below list their members as Guid values.
            get;
            set;
        }

        /// <remarks/>
        IApplicationSecurityInfo ApplicationAccess
        {
            get;
            set;
        }

        /// <remarks/>
        int FailoverCheckInterval
        {
            // This is a plain int, and the type states no unit or lower bound, so zero or negative
            // values are not rejected here.
            get;
            set;
        }

        /// <remarks/>
        ILicenseInfo[] Licenses
        {
            get;
            set;
        }

        /// <remarks/>
        IDeviceMappingInfo[] DeviceMappings
        {
            // Each mapping is just two device Guid values, and the type records no direction or
            // kind of link between them.
            get;
            set;
        }

        /// <remarks/>
        ICameraGroupInfo[] CameraGroups
        {
            // These are the top-level camera groups only. Subgroups hang off each group's own
            // CameraGroups array, so collecting every camera means recursing into it.
            get;
            set;
        }

        /// <remarks/>
        IInputGroupInfo[] InputGroups
        {
            get;
            set;
        }

        /// <remarks/>
        IOutputGroupInfo[] OutputGroups
        {
            get;
            set;
        }

        /// <remarks/>
        IMicrophoneGroupInfo[] MicrophoneGroups
        {
            get;
            set;
        }

        /// <remarks/>
        ISpeakerGroupInfo[] SpeakerGroups
        {
            get;
            set;
        }

        /// <remarks/>
        IEventTypeGroupInfo[] EventTypeGroups
        {
            get;
            set;
        }

        /// <remarks/>
        IEventTypeInfo[] EventTypes
        {
            // User event types and system event types come in separate arrays with different
            // element types. EventTypeGroups list their members by Guid without saying which of
            // the two arrays a member comes from.
            get;
            set;
        }

        /// <remarks/>
        ISystemEventTypeInfo[] SystemEventTypes
        {
            get;
            set;
        }

        /// <remarks/>
        IAlertTypeGroupInfo[] AlertTypeGroups
        {
            get;
            set;
        }

        /// <remarks/>
        IAlertTypeInfo[] AlertTypes
        {
            get;
            set;
        }

        /// <remarks/>
        IMatrixMonitorInfo[] MatrixMonitors
        {
            get;
            set;
        }

        /// <remarks/>
        IBookmarkSettingInfo BookmarkSettings
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IBookmarkSettingInfo
    {
        /// <remarks/>
        int DefaultPreTimeSec
        {
            get;
            set;
        }

        /// <remarks/>
        int DefaultPostTimeSec
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IGroupInfo
    {
        /// <remarks/>
        System.Guid GroupId
        {
            // Shared base for every group interface in this file: the id, name and description
            // common to camera, microphone, output, event type, alert type and input groups.
            get;
            set;
        }

        /// <remarks/>
        string Name
        {
            get;
            set;
        }

        /// <remarks/>
        string Description
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface ICameraGroupInfo : IGroupInfo
    {

        /// <remarks/>
        ICameraGroupInfo[] CameraGroups
        {
            // Subgroups of the same type make this a tree. The type does not stop a group from
            // appearing inside its own subtree, so a recursive walk may need to track the GroupId
            // values it has already visited.
            get;
            set;
        }

        /// <remarks/>
        System.Guid[] Cameras
        {
            // Members are Guid values, not ICameraInfo objects, and nothing in the type stops the
            // same Guid from appearing in several groups.
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IMicrophoneGroupInfo : IGroupInfo
    {

        /// <remarks/>
        IMicrophoneGroupInfo[] MicrophoneGroups
        {
            // Has the same two-part shape as ICameraGroupInfo: nested subgroups of its own type
            // plus member Guid values. The output, event type, alert type and input groups below
            // follow this pattern too.
            get;
            set;
        }

        /// <remarks/>
        System.Guid[] Microphones
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IOutputGroupInfo : IGroupInfo
    {

        /// <remarks/>
        IOutputGroupInfo[] OutputGroups
        {
            get;
            set;
        }

        /// <remarks/>
        System.Guid[] Outputs
        {
            get;
            set;
        }
    }


    /// <remarks/>
    public interface IEventTypeGroupInfo : IGroupInfo
    {

        /// <remarks/>
        IEventTypeGroupInfo[] EventTypeGroups
        {
            get;
            set;
        }

        /// <remarks/>
        System.Guid[] EventTypes
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IAlertTypeGroupInfo : IGroupInfo
    {

        /// <remarks/>
        IAlertTypeGroupInfo[] AlertTypeGroups
        {
            get;
            set;
        }

        /// <remarks/>
        System.Guid[] AlertTypes
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IInputGroupInfo : IGroupInfo
    {

        /// <remarks/>
        IInputGroupInfo[] InputGroups
        {
            get;
            set;
        }

        /// <remarks/>
        System.Guid[] Inputs
        {
            get;
            set;
        }
    }
    
    /// <remarks/>
    public interface IEventTypeInfo
    {
        /// <remarks/>
        System.Guid EventTypeId
        {
            get;
            set;
        }

        /// <remarks/>
        string Name
        {
            get;
            set;
        }

        /// <remarks/>
        string Description
        {
            get;
            set;
        }

    }

    /// <remarks/>
    public interface IAlertTypeInfo
    {
        /// <remarks/>
        System.Guid AlertTypeId
        {
            get;
            set;
        }

        /// <remarks/>
        string Name
        {
            get;
            set;
        }

        /// <remarks/>
        string Description
        {
            get;
            set;
        }

    }

    /// <remarks/>
    public interface IAlertOccurrence
    {
        /// <remarks/>
        System.Guid AlertId
        {
            // Pairs an AlertId with a Time. IAlertsGetAroundWithSpanCompletedEventArgs returns an
            // array of these as its Result.
            get;
            set;
        }

        /// <remarks/>
        System.DateTime Time
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IMatrixMonitorInfo
    {
        /// <remarks/>
        System.Guid MatrixMonitorId
        {
            get;
            set;
        }

        /// <remarks/>
        string DisplayName
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IHardwareInfo
    {
        /// <remarks/>
        System.DateTime LastModified { get; set; }

        /// <remarks/>
        System.Guid HardwareId
        {
            // Hardware lists its devices as DeviceIds, while each IDeviceInfo names its own
            // HardwareId. The link is recorded on both sides, and either side can be used to match
            // them.
            get;
            set;
        }

        /// <remarks/>
        System.Guid[] DeviceIds
        {
            get;
            set;
        }

        /// <remarks/>
        System.Guid RecorderId
        {
            get;
            set;
        }

        /// <remarks/>
        string Name
        {
            get;
            set;
        }

        /// <remarks/>
        string Description
        {
            get;
            set;
        }

        /// <remarks/>
        string Uri
        {
            // This is a free string; the type does not check its format.
            get;
            set;
        }

        /// <remarks/>
        bool Interconnected
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IDeviceInfo
    {
        /// <remarks/>
        string GisPoint { get; set; }

        /// <remarks/>
        double CoverageDirection { get; set; }

        /// <remarks/>
        double CoverageDepth { get; set; }

        /// <remarks/>
        double CoverageFieldOfView { get; set; }

        /// <remarks/>
        System.Guid RecorderId
        {
            // A device refers to its recorder and hardware by Guid only. DeviceId identifies the
            // device itself, and DeviceIndex is a separate int whose range the type does not
            // limit.
            get;
            set;
        }

        /// <remarks/>
        System.Guid DeviceId
        {
            get;
            set;
        }

        /// <remarks/>
        System.Guid HardwareId
        {
            get;
            set;
        }

        /// <remarks/>
        string Name
        {
            get;
            set;
        }

        /// <remarks/>
        string Description
        {
            get;
            set;
        }

        /// <remarks/>
        string Shortcut
        {
            get;
            set;
        }

        /// <remarks/>
        int DeviceIndex
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface ICameraInfo : IMediaDeviceInfo
    {
        /// <remarks/>
        double MaxFPS
        {
            // The frame rate is a double, so fractional rates such as 7.5 can be expressed. The
            // type sets no range.
            get;
            set;
        }

        /// <remarks/>
        bool BrowsableStream
        {
            get;
            set;
        }

        /// <remarks/>
        IStreamInfo[] Streams
        {
            get;
            set;
        }

        /// <remarks/>
        ICameraSecurityInfo CameraSecurity
        {
            // Holds the per-camera permission flags. PTZ permissions sit one level deeper, in
            // CameraSecurity.PtzSecurity.
            get;
            set;
        }

        /// <remarks/>
        IPtzInfo PtzSettings
        {
            get;
            set;
        }

        /// <remarks/>
        IIpixInfo IpixSettings
        {
            // Ipix and panoramic lens settings are separate objects, each with its own enabled
            // flag. A settings object being present therefore does not mean the feature is
            // switched on.
            get;
            set;
        }

        /// <remarks/>
        IPanoramicLensInfo PanoramicLensSettings
        {
            get;
            set;
        }

        /// <remarks/>
        bool MulticastEnabled
        {
            // MulticastEnabled and EdgeStorageSupported are declared again on IMicrophoneInfo
            // rather than on a shared base, so code that handles both kinds reads them separately.
            get;
            set;
        }

        /// <remarks/>
        bool EdgeStorageSupported
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface ICameraSecurityInfo : IDeviceSecurityInfo
    {
        /// <remarks/>
        bool Live
        {
            // Each right is an independent bool. For example, Browse can be true while ExportAvi
            // is false, so code must test the specific flag for each action.
            get;
            set;
        }

        /// <remarks/>
        bool Browse
        {
            get;
            set;
        }

        /// <remarks/>
        bool ExportAvi
        {
            get;
            set;
        }

        /// <remarks/>
        bool ExportJpeg
        {
            get;
            set;
        }

        /// <remarks/>
        bool SmartSearch
        {
            get;
            set;
        }

        /// <remarks/>
        bool GetSequences
        {
            get;
            set;
        }
        
        /// <remarks/>
        bool ExportDatabase
        {
            get;
            set;
        }

        /// <remarks/>
        bool StartRecording
        {
            get;
            set;
        }
	
        /// <remarks/>
        IPtzSecurityInfo PtzSecurity
        {
            // PTZ rights come as their own ManualControl and PresetControl flags. ManagePresets,
            // further down, is a separate right in this camera set.
            get;
            set;
        }

        /// <remarks/>
        bool BookmarkView
        {
            get;
            set;
        }

        /// <remarks/>
        bool BookmarkAdd
        {
            get;
            set;
        }

        /// <remarks/>
        bool BookmarkEdit
        {
            get;
            set;
        }

        /// <remarks/>
        bool BookmarkDelete
        {
            get;
            set;
        }

        /// <remarks/>
        bool ManagePresets
        {
            get;
            set;
        }

        /// <remarks/>
        bool RetrieveEdgeRecordings
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IMicrophoneInfo : IMediaDeviceInfo
    {
        /// <remarks/>
        IMicrophoneSecurityInfo MicrophoneSecurity
        {
            // The flags declared for microphones are a subset of the camera ones. There is no AVI
            // or JPEG export, smart search, start recording, preset management or PTZ security.
            get;
            set;
        }

        /// <remarks/>
        bool MulticastEnabled
        {
            get;
            set;
        }

        /// <remarks/>
        bool EdgeStorageSupported
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IMicrophoneSecurityInfo : IDeviceSecurityInfo
    {
        /// <remarks/>
        bool Live
        {
            get;
            set;
        }

        /// <remarks/>
        bool Browse
        {
            get;
            set;
        }
	
        /// <remarks/>
        bool GetSequences
        {
            get;
            set;
        }
    
        /// <remarks/>
        bool ExportDatabase
        {
            get;
            set;
        }

        /// <remarks/>
        bool BookmarkView
        {
            get;
            set;
        }

        /// <remarks/>
        bool BookmarkAdd
        {
            get;
            set;
        }

        /// <remarks/>
        bool BookmarkEdit
        {
            get;
            set;
        }

        /// <remarks/>
        bool BookmarkDelete
        {
            get;
            set;
        }

        /// <remarks/>
        bool RetrieveEdgeRecordings
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IInputInfo : IDeviceInfo
    {
        /// <remarks/>
        IInputSecurityInfo InputSecurity
        {
            // Input and output descriptions extend IDeviceInfo directly. Their security interfaces
            // do not extend IDeviceSecurityInfo, and each holds a single flag.
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IInputSecurityInfo
    {
        /// <remarks/>
        bool ReadInput
        {
            get;
            set;
        }
    }
    
    /// <remarks/>
    public interface IOutputInfo : IDeviceInfo
    {
        /// <remarks/>
        IOutputSecurityInfo OutputSecurity
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IOutputSecurityInfo
    {
        /// <remarks/>
        bool Activate
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IIpixInfo
    {
        /// <remarks/>
        bool IpixEnabled
        {
            get;
            set;
        }
	
        /// <remarks/>
        IHemisphereInfo Hemisphere
        {
            // The hemisphere is given as a centre and two radii, so it can describe an ellipse as
            // well as a circle. The type states no coordinate units.
            get;
            set;
        }

        /// <remarks/>
        IPositionInfo Homeposition
        {
            get;
            set;
        }
		
        /// <remarks/>
        bool CeilingMounted
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IPanoramicLensInfo
    {
        /// <remarks/>
        bool PanoramicLensEnabled
        {
            get;
            set;
        }
	
        /// <remarks/>
        string PanoramicLensType
        {
            // Lens type and mount are free strings, not enums, so matching them is a string
            // comparison and unknown values pass through the type unchanged.
            get;
            set;
        }
	
        /// <remarks/>
        string CameraMount
        {
            get;
            set;
        }
	
        /// <remarks/>
        IImmerVisionInfo ImmerVision
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IImmerVisionInfo
    {
        /// <remarks/>
        string LensProfileRpl
        {
            get;
            set;
        }
	
        /// <remarks/>
        string LensProfileName
        {
            get;
            set;
        }

        /// <remarks/>
        string LensProfileData
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IPositionInfo
    {
        /// <remarks/>
        double Pan
        {
            // Pan, tilt and zoom are doubles with no range set by the type. The same shape serves
            // for preset positions and for the Ipix home position.
            get;
            set;
        }

        /// <remarks/>
        double Tilt
        {
            get;
            set;
        }
	
        /// <remarks/>
        double Zoom
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IHemisphereInfo
    {
        /// <remarks/>
        double RadiusX
        {
            get;
            set;
        }

        /// <remarks/>
        double RadiusY
        {
            get;
            set;
        }

        /// <remarks/>
        double CenterX
        {
            get;
            set;
        }

        /// <remarks/>
        double CenterY
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IPtzInfo
    {
        /// <remarks/>
        bool PtzEnabled
        {
            // PtzEnabled is one flag among several. The Is...Supported flags and the Capabilities
            // array describe what the device can do, separately from whether PTZ is enabled.
            get;
            set;
        }

        /// <remarks/>
        bool EditPreset
        {
            get;
            set;
        }
	
        /// <remarks/>
        IPresetInfo[] Presets
        {
            // Each preset has a Guid Id. Name and Shortcut are free strings, and the type does not
            // keep them unique.
            get;
            set;
        }
		
        /// <remarks/>
        ICapabilityInfo[] Capabilities
        {
            get;
            set;
        }


        /// <remarks/>
        bool IsCenterOnPositionInViewSupported
        {
            get;
            set;
        }

        /// <remarks/>
        bool IsPtzCenterAndZoomToRectangleSupported
        {
            get;
            set;
        }

        /// <remarks/>
        bool IsPtzHomeSupported
        {
            get;
            set;
        }

        /// <remarks/>
        bool IsPtzDiagonalSupported
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IPtzSecurityInfo
    {
        /// <remarks/>
        bool ManualControl
        {
            get;
            set;
        }

        /// <remarks/>
        bool PresetControl
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface ICapabilityInfo
    {
        /// <remarks/>
        System.Guid CapabilityId
        {
            // Each capability is a set of independent flags for the ways it can be driven, so a
            // client should check the flag for the mode it intends to use.
            get;
            set;
        }

        /// <remarks/>
        string Name
        {
            get;
            set;
        }

        /// <remarks/>
        bool Absolute
        {
            get;
            set;
        }

        /// <remarks/>
        bool Relative
        {
            get;
            set;
        }

        /// <remarks/>
        bool Start
        {
            get;
            set;
        }

        /// <remarks/>
        bool Stop
        {
            get;
            set;
        }

        /// <remarks/>
        bool Speed
        {
            get;
            set;
        }
	
        /// <remarks/>
        bool Automatic
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IPresetInfo
    {

        /// <remarks/>
        bool Locked
        {
            get;
            set;
        }

        /// <remarks/>
        string Name
        {
            get;
            set;
        }

        /// <remarks/>
        IPositionInfo Position
        {
            get;
            set;
        }
	
        /// <remarks/>
        string Shortcut
        {
            get;
            set;
        }

        /// <remarks/>
        System.Guid Id
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IApplicationSecurityInfo
    {
        /// <remarks/>
        ISmartClientSecurityInfo SmartClientSecurity
        {
            // Application-level rights are kept apart from per-device security, in a single
            // ISmartClientSecurityInfo object.
            get;
            set;
        }
    }

    /// <remarks/>
    public interface IServerOption
    {
        /// <remarks/>
        string Key
        {
            get;
            set;
        }

        /// <remarks/>
        string Value
        {
            get;
            set;
        }
    }

    /// <remarks/>
    public interface ILicenseInfo
    {
        /// <remarks/>
        System.Guid LicenseId
        {
            get;
            set;
        }

        /// <remarks/>
        string Data
        {
            // The license content is an opaque string stored beside its Guid; the type does not
            // parse or check it.
            get;
            set;
        }
    }


    /// <remarks/>
    public interface IDeviceMappingInfo
    {
        /// <remarks/>
        System.Guid DeviceA
        {
            // DeviceA and DeviceB are both Guid values, and nothing in the type stops the same
            // pair from appearing in either order.
            get;
            set;
        }

        /// <remarks/>
        System.Guid DeviceB
        {
            get;
            set;
        }
    }
}
