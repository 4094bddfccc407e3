/*
 * Declares the client's view of a connected system: server configuration, login settings, view
 * groups and view layouts, smart walls, overall permissions, stored user settings, and the service
 * channel controller. It also declares builders that turn cameras, microphones, speakers and other
 * media devices into configuration objects, XML documents or XML strings for playback and export.
 * It raises HardwareMovedEvent, whose argument type is nested in SystemInformation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Xml;
using VideoOS.AVIExporterClient;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Common.Permission;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using Capability = VideoOS.AVIExporterClient.PtzConfiguration.Mode;
using PanoramicLensType = VideoOS.AVIExporterClient.PanoramicLensConfiguration.LensType;
using Hemisphere = VideoOS.Shared.ServerAPI.Hemisphere;
using IpixConfigHemisphere = VideoOS.AVIExporterClient.IpixConfiguration.Hemisphere;
using IpixConfigPosition = VideoOS.AVIExporterClient.IpixConfiguration.Position;
using IpixConfigPreset = VideoOS.AVIExporterClient.IpixConfiguration.Preset;
using MessageHardwareMovedEventArgs = VideoOS.RemoteClient.Data.EventArgs.ServiceChannel.MessageHardwareMovedEventArgs;
using MountType = VideoOS.AVIExporterClient.PanoramicLensConfiguration.MountType;
using Position = VideoOS.Shared.ServerAPI.Position;
using Timer = System.Timers.Timer;
using PanoramicLensConfigImmerVision = VideoOS.AVIExporterClient.PanoramicLensConfiguration.ImmerVision;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Implemented by <see cref="SystemInformation"/>.
    /// </summary>
    public interface ISystemInformation
    {
        IServerConfiguration ServerConfiguration { get; }

        ILoginSettings LoginSettings { get; }

        IList<ViewGroupDataInfo> ViewGroups { get; }

        void Close();

        event EventHandler<SystemInformation.HardwareMovedEventArgs> HardwareMovedEvent;

        void Init();

        CustomSetting OptionUserDataTo2020R3 { get; }

        CustomSetting OptionUserDataFrom2021R1 { get; }

        CustomSetting StateUserData { get; }

        List<ViewLayoutData> ViewLayoutData { get; }

        IList<VideoWall> SmartWalls { get; }

        ServiceChannelController ServiceChannelController { get; }

        IOverallPermissions OverallPermissions { get; }

        /// <summary>
        /// Every builder takes a security token along with the device.
        /// </summary>
        string BuildDeviceTrackXmlString(Device device, string securityToken);

        XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken);

        /// <summary>
        /// The overloads add one of three things: a stream id, a switch that forces no Ipix
        /// configuration, or a UTC start and end time.
        /// </summary>
        XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken, Guid streamId);

        XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken, bool forceNoIpix);

        XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc);

        /// <summary>
        /// Gives the camera configuration as an object rather than XML, with an overload limited to
        /// a UTC time window.
        /// </summary>
        CameraConfiguration BuildCameraConfiguration(Camera cameraDevice, string securityToken);

        CameraConfiguration BuildCameraConfiguration(Camera device, string securityToken, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc);

        /// <summary>
        /// Export builders return XML strings and take a flag telling whether the removable privacy
        /// mask is lifted.
        /// </summary>
        string BuildDeviceStillImageExportXmlString(Camera device, string securityToken, StillImageExportConfiguration exportConfiguration, bool removableMaskLifted);

        /// <summary>
        /// MKV export combines a camera, a microphone and a speaker with a file name, a begin and
        /// end time, and a privacy mask string.
        /// </summary>
        string BuildDeviceMKVExportXmlString(Camera camera, Microphone microphone, Speaker speaker, string securityToken, string filename, DateTime begin, DateTime end, string privacyMask, bool removableMaskLifted);

        /// <summary>
        /// Speakers and microphones share AudioDeviceConfiguration, each with an overload for a UTC
        /// time window; their XML forms are declared below.
        /// </summary>
        AudioDeviceConfiguration BuildSpeakerConfiguration(Speaker device, string securityToken);

        AudioDeviceConfiguration BuildMicrophoneConfiguration(Microphone device, string securityToken);

        AudioDeviceConfiguration BuildSpeakerConfiguration(Speaker device, string securityToken, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc);

        AudioDeviceConfiguration BuildMicrophoneConfiguration(Microphone device, string securityToken, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc);

        XmlDocument BuildSpeakerConfigurationXml(Speaker device, string securityToken);

        XmlDocument BuildMicrophoneConfigurationXml(Microphone device, string securityToken);

        /// <summary>
        /// Takes a track id and a SmartClientPlayerExportConfiguration for the media device.
        /// </summary>
        string BuildDeviceExportXmlString(MediaDevice device, string trackId, string securityToken, SmartClientPlayerExportConfiguration exportConfiguration, bool removableMaskLifted);
    }
}
