/*
 * Describes cameras, microphones, speakers and other media devices so that a player or exporter
 * can reach their media, either on a recording server or in an offline archive. Typed
 * configurations (CameraConfiguration, AudioDeviceConfiguration) are turned into XmlDocuments
 * through CreateDeviceXml. Toolkit XML strings are built for single source tracks and for "mkv",
 * "mpms" and "mpsi" exports. Public overloads fill in defaults (empty stream id, forceNoIpix
 * false, the same DateTime.MinValue-based value for both time bounds) and pass them on to one full
 * overload. Every export builder takes its device source part from AddDeviceSourceTrackXml, which
 * writes provider "mpms" for an IOfflineDevice and "is" otherwise. The class also holds per-login
 * state through internal setters and relays hardware-moved messages once ServiceChannelController
 * is set and Init has run.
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
    /// Most members are instance members only because they read ServerConfiguration. The XML
    /// writers are static and get the configuration passed in. The per-login properties are plain
    /// holders that other code fills through their internal setters.
    /// </summary>
    public class SystemInformation : ISystemInformation
    {
        /// <summary>
        /// Backing field for ServiceChannelController. It stays null until the internal setter
        /// runs, and the getter turns that null into an exception.
        /// </summary>
        private ServiceChannelController _serviceChannelController;

        /// <summary>
        /// Payload of HardwareMovedEvent. It carries the ids returned by
        /// ServerConfiguration.HardwareMoved for one moved piece of hardware.
        /// </summary>
        public class HardwareMovedEventArgs : EventArgs
        {
            /// <summary>
            /// Holds the array reference passed to the constructor. A handler that changes its
            /// elements changes them for every other handler of the same event.
            /// </summary>
            public Guid[] ChangedIds { get; private set; }
            public HardwareMovedEventArgs(Guid[] changeIds)
            {
                ChangedIds = changeIds;
            }
        }
        /// <summary>
        /// Raised only from the dispatcher callback in ServiceChannelController_HardwareMoved, so
        /// handlers run on the UI thread. It is raised only when at least one id changed.
        /// </summary>
        public event EventHandler<HardwareMovedEventArgs> HardwareMovedEvent;

        /// <summary>
        /// Passed by the offline toolkit-string helpers to say whether the device is audio or
        /// video. Cameras pass Video; speakers and microphones pass Audio.
        /// </summary>
        private enum ToolkitMediaType
        {
            Audio,
            Video
        }

        /// <summary>
        /// The per-login fields below start as null. They change only through the internal setters
        /// of their properties, which is why those properties are marked CanBeNull.
        /// </summary>
        private CustomSetting _optionUserDataTo2020R3;
        private CustomSetting _optionUserDataFrom2021R1;
        private CustomSetting _stateUserData;
        private List<ViewLayoutData> _viewLayoutData;
        private IList<ViewGroupDataInfo> _viewGroups;
        private IList<VideoWall> _smartWalls;

        /// <summary>
        /// Only stores the two dependencies. No event is subscribed here; that happens in Init,
        /// after ServiceChannelController has been assigned.
        /// </summary>
        public SystemInformation(IServerConfiguration serverConfiguration, ILoginSettings loginSettings)
        {
            ServerConfiguration = serverConfiguration;
            LoginSettings = loginSettings;
        }

        /// <summary>
        /// Precondition: ServiceChannelController must already be set, otherwise its getter throws
        /// InvalidOperationException. Each call adds one more subscription, so calling Init twice
        /// makes every hardware-moved message handled twice.
        /// </summary>
        public void Init()
        {
            ServiceChannelController.HardwareMoved += ServiceChannelController_HardwareMoved;
        }

        /// <summary>
        /// Removes the subscription made by Init. It also reads ServiceChannelController, so it
        /// throws if the controller was never set.
        /// </summary>
        public void Close()
        {
            ServiceChannelController.HardwareMoved -= ServiceChannelController_HardwareMoved;
        }


        /// <summary>
        /// Throws instead of returning null, which keeps the NotNull contract. Callers outside the
        /// assembly can read it but cannot assign it.
        /// </summary>
        [NotNull]
        public ServiceChannelController ServiceChannelController
        {
            get
            {
                // An unset controller fails at the first access with a clear message, instead of
                // surfacing later as a NullReferenceException inside event wiring.
                if (_serviceChannelController == null)
                {
                    throw new InvalidOperationException("ServiceChannelController not set");
                }
                return _serviceChannelController;
            }
            internal set { _serviceChannelController = value; }
        }


        /// <summary>
        /// The current server configuration.
        /// </summary>
        [NotNull]
        public IServerConfiguration ServerConfiguration { get; }

        /// <summary>
        /// Set once in the constructor and never replaced, like ServerConfiguration.
        /// </summary>
        [NotNull]
        public ILoginSettings LoginSettings { get; }

        /// <summary>
        /// Null until assigned through the internal setter; readers must check for null. The same
        /// holds for the view, wall and permission properties below.
        /// </summary>
        [CanBeNull]
        public CustomSetting OptionUserDataTo2020R3
        {
            get { return _optionUserDataTo2020R3; }
            internal set { _optionUserDataTo2020R3 = value; }
        }

        [CanBeNull]
        public CustomSetting OptionUserDataFrom2021R1
        {
            get { return _optionUserDataFrom2021R1; }
            internal set { _optionUserDataFrom2021R1 = value; }
        }

        [CanBeNull]
        public CustomSetting StateUserData
        {
            get { return _stateUserData; }
            internal set { _stateUserData = value; }
        }

        [CanBeNull]
        public List<ViewLayoutData> ViewLayoutData
        {
            get { return _viewLayoutData; }
            internal set { _viewLayoutData = value; }
        }


        [CanBeNull]
        public IList<ViewGroupDataInfo> ViewGroups
        {
            get { return _viewGroups; }
            internal set { _viewGroups = value; }
        }

        [CanBeNull]
        public IList<VideoWall> SmartWalls
        {
            get { return _smartWalls; }
            internal set { _smartWalls = value; }
        }

        /// <summary>
        /// Auto-property with an internal setter. It is null until the login code assigns it.
        /// </summary>
        [CanBeNull]
        public IOverallPermissions OverallPermissions { get; internal set; }

        /// <summary>
        /// Convenience overload. The start and end restriction passed on are the same value, taken
        /// from DateTime.MinValue.ToUniversalTime().
        /// </summary>
        public AudioDeviceConfiguration BuildMicrophoneConfiguration(Microphone device, string securityToken)
        {
            // Despite their names, both locals are computed the same way, so the full overload
            // receives start equal to end.
            var nowUtc = DateTime.MinValue.ToUniversalTime();
            var minus30YearsUtc = DateTime.MinValue.ToUniversalTime();
            return BuildMicrophoneConfiguration(device, securityToken, minus30YearsUtc, nowUtc);
        }


        /// <summary>
        /// Returns null for a null microphone or one without a Recorder, because the server URI
        /// passed to the configuration comes from that recorder.
        /// </summary>
        public AudioDeviceConfiguration BuildMicrophoneConfiguration(Microphone device, string securityToken, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
        {
            if (device == null || device.Recorder == null)
            {
                return null;
            }


            // The as-cast yields null for an online microphone. The helper then returns null, so
            // only offline devices get toolkit metadata.
            string toolKitMetaData = BuildOfflineMicrophoneToolkitString(device as OfflineMicrophone, ServerConfiguration);
            // Only live and browse rights are carried over from MicrophoneAccess.
            var userRights = new UserRights(device.MicrophoneAccess.Live, device.MicrophoneAccess.Browse);

            // The time bounds are passed through unchanged. This method does no start-before-end
            // check.
            var microphoneConfiguration = new AudioDeviceConfiguration(device.Recorder.WebServerUri,
                                                                                     device.DeviceId,
                                                                                     securityToken,
                                                                                     toolKitMetaData,
                                                                                     startTimeRestrictionUtc,
                                                                                     endTimeRestrictionUtc,
                                                                                     device.Name,
                                                                                     userRights);


            return microphoneConfiguration;
        }

        /// <summary>
        /// Returns a xml document that describes the microphone (null for a microphone without a recorder).
        /// </summary>
        public XmlDocument BuildMicrophoneConfigurationXml(Microphone device, string securityToken)
        {
            // The null-conditional passes the null result of a recorder-less or null microphone
            // straight through, instead of calling CreateDeviceXml on it.
            return BuildMicrophoneConfiguration(device, securityToken)?.CreateDeviceXml();
        }

        /// <summary>
        /// Returns a xml document that describes the speaker (null for a speaker without a recorder).
        /// </summary>
        public XmlDocument BuildSpeakerConfigurationXml(Speaker device, string securityToken)
        {
            // Same null pass-through as the microphone variant, for speakers.
            return BuildSpeakerConfiguration(device, securityToken)?.CreateDeviceXml();
        }

        /// <summary>
        /// Convenience overload that passes one DateTime.MinValue-based value as both start and end
        /// restriction, as the microphone variant does.
        /// </summary>
        public AudioDeviceConfiguration BuildSpeakerConfiguration(Speaker device, string securityToken)
        {
            var nowUtc = DateTime.MinValue.ToUniversalTime();
            var minus30YearsUtc = DateTime.MinValue.ToUniversalTime();
            return BuildSpeakerConfiguration(device, securityToken, minus30YearsUtc, nowUtc);
        }

        /// <summary>
        /// Convenience overload for cameras with the same default bounds. It ends in the full
        /// BuildCameraConfiguration with Guid.Empty as stream id and Ipix allowed.
        /// </summary>
        public CameraConfiguration BuildCameraConfiguration(Camera cameraDevice, string securityToken)
        {
            var nowUtc = DateTime.MinValue.ToUniversalTime();
            var minus30YearsUtc = DateTime.MinValue.ToUniversalTime();
            return BuildCameraConfiguration(cameraDevice, securityToken, minus30YearsUtc, nowUtc);
        }

        /// <summary>
        /// Mirrors BuildMicrophoneConfiguration, but reads SpeakerAccess and offline data from an
        /// OfflineSpeaker.
        /// </summary>
        public AudioDeviceConfiguration BuildSpeakerConfiguration(Speaker device, string securityToken, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
        {
            if (device == null || device.Recorder == null)
            {
                return null;
            }


            // Null for any speaker that is not an OfflineSpeaker.
            string toolKitMetaData = BuildOfflineSpeakerToolkitString(device as OfflineSpeaker, ServerConfiguration);
            var userRights = new UserRights(device.SpeakerAccess.Live, device.SpeakerAccess.Browse);

            var speakerConfiguration =  new AudioDeviceConfiguration(device.Recorder.WebServerUri,
                                                                            device.DeviceId,
                                                                            securityToken,
                                                                            toolKitMetaData,
                                                                            startTimeRestrictionUtc,
                                                                            endTimeRestrictionUtc,
                                                                            device.Name,
                                                                            userRights);

            return speakerConfiguration;
        }

        /// <summary>
        /// Returns a xml document that describe the camera passed on as argument.
        /// </summary>
        /// <param name="device">The camera for which the descriptor should be created</param>
        /// <param name="securityToken">A token which can be verified by the remoting server</param>
        public XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken)
        {
            // Guid.Empty as stream id means no stream is chosen unless one of the camera's streams
            // has an empty id; the configuration then carries a null stream id.
            return BuildCameraConfigurationXml(device, securityToken, Guid.Empty);
        }

        public XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
        {
            // Passes forceNoIpix false, so the Ipix settings of the camera decide whether Ipix
            // data is included.
            return BuildCameraConfigurationXml(device, securityToken, Guid.Empty, false, startTimeRestrictionUtc, endTimeRestrictionUtc);
        }

        public CameraConfiguration BuildCameraConfiguration(Camera device, string securityToken, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
        {
            // Same defaults as the XML overload above, but returns the typed configuration instead
            // of XML.
            return BuildCameraConfiguration(device, securityToken, Guid.Empty, false, startTimeRestrictionUtc, endTimeRestrictionUtc);
        }

        /// <summary>
        /// Returns a xml document that describe the camera passed on as argument.
        /// </summary>
        /// <param name="device">The camera for which the descriptor should be created</param>
        /// <param name="securityToken">A token which can be verified by the remoting server</param>
        /// <param name="streamId">StreamId to make sure to use correct stream if there are more that one</param>
        public XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken, Guid streamId)
        {
            // Ipix is not suppressed on this path.
            return BuildCameraConfigurationXml(device, securityToken, streamId, false);
        }


        /// <summary>
        /// Returns a xml document that describe the camera passed on as argument.
        /// </summary>
        /// <param name="device">The camera for which the descriptor should be created</param>
        /// <param name="securityToken">A token which can be verified by the remoting server</param>
        /// <param name="forceNoIpix">Regardless of if the Ipix is enabled or not, no Ipix information will be inluded in the xml</param>
        public XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken, bool forceNoIpix)
        {
            // Passes Guid.Empty, so this overload chooses no particular stream.
            return BuildCameraConfigurationXml(device, securityToken, Guid.Empty, forceNoIpix);
        }

        /// <summary>
        ///  Returns a xml document that describe the camera passed on as argument.
        /// </summary>
        /// <param name="device">The camera for which the descriptor should be created</param>
        /// <param name="securityToken">A token which can be verified by the remoting server</param>
        /// <param name="streamId">StreamId to make sure to use correct stream if there are more that one</param>
        /// <param name="forceNoIpix">Regardless of if the Ipix is enabled or not, no Ipix information will be inluded in the xml</param>
        public XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken, Guid streamId, bool forceNoIpix)
        {
            // Both bounds get the same DateTime.MinValue-based value, as in the other default
            // overloads.
            var nowUtc = DateTime.MinValue.ToUniversalTime();
            var minus30YearsUtc = DateTime.MinValue.ToUniversalTime();

            return BuildCameraConfigurationXml(device, securityToken, streamId, forceNoIpix, minus30YearsUtc, nowUtc);
        }

        /// <summary>
        /// Returns null for an online camera, because the shared helper returns null for a null
        /// device.
        /// </summary>
        private static string BuildOfflineCameraToolkitString(IOfflineDevice camera, IServerConfiguration serverConfiguration)
        {
            return BuildOfflineDeviceSourceToolkitXml(camera, serverConfiguration, ToolkitMediaType.Video);
        }

        private static string BuildOfflineSpeakerToolkitString(OfflineSpeaker offlineSpeaker, IServerConfiguration serverConfiguration)
        {
            return BuildOfflineDeviceSourceToolkitXml(offlineSpeaker, serverConfiguration, ToolkitMediaType.Audio);
        }

        private static string BuildOfflineMicrophoneToolkitString(OfflineMicrophone offlineMicrophone, IServerConfiguration serverConfiguration)
        {
            return BuildOfflineDeviceSourceToolkitXml(offlineMicrophone, serverConfiguration, ToolkitMediaType.Audio);
        }

        /// <summary>
        /// Builds a source toolkit for an offline archive in the form toolkit(type=source)/provider
        /// "mpms"/config/table[include_archives]/(name*, bank/path, optional authorization). It
        /// returns null for a null device. The GetOfflineSource result is dereferenced directly, so
        /// it must not be null for the device's SourceId.
        /// </summary>
        private static string BuildOfflineDeviceSourceToolkitXml(IOfflineDevice device, IServerConfiguration serverConfiguration, ToolkitMediaType mediaType)
        {
            if (device == null)
            {
                return null;
            }

            var stringBuilder = new StringBuilder();

            // The declaration is omitted so the string carries no <?xml?> header. The
            // StringBuilder holds the text in memory, not as encoded bytes.
            var xmlWriter = XmlWriter.Create(stringBuilder, new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = Encoding.UTF8 });
            xmlWriter.WriteStartElement("toolkit");
            xmlWriter.WriteAttributeString("type", "source");
            xmlWriter.WriteElementString("provider", "mpms");

            xmlWriter.WriteStartElement("config");
            xmlWriter.WriteStartElement("table");

            var offlineSource = serverConfiguration.GetOfflineSource(device.SourceId);

            // Written as "yes" or "no", not as a boolean.
            xmlWriter.WriteAttributeString("include_archives", offlineSource.IncludeArchives ? "yes" : "no");

            // One name element per archive table. An empty TableNames list produces a table
            // element with no names.
            foreach (var tableName in offlineSource.TableNames)
            {
                xmlWriter.WriteElementString("name", tableName);
            }

            // The bank element is a child of table, and path is its first child.
            xmlWriter.WriteStartElement("bank");
            xmlWriter.WriteElementString("path", offlineSource.BankPath);

            // The authorization element carrying ClearPassword is written only for encrypted
            // sources. Otherwise bank holds only the path.
            if (offlineSource.IsEncrypted)
            {
                xmlWriter.WriteStartElement("authorization");
                xmlWriter.WriteAttributeString("method", "anonymous");
                xmlWriter.WriteElementString("password", offlineSource.ClearPassword);
                xmlWriter.WriteEndElement();
            }

            // Closes bank, then table, config and toolkit in the following lines. That is four
            // closes for the four elements opened above that are still open.
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();


            xmlWriter.WriteEndElement();
            // Close flushes the writer into the StringBuilder. Reading the builder before this
            // could return truncated XML.
            xmlWriter.Close();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Maps one PTZ axis to a mode. Absolute takes precedence when the axis supports both, for
        /// example Absolute and Relative both true gives Capability.Absolute. An unknown axis, or
        /// one with neither flag, gives null.
        /// </summary>
        private static Capability? DeviceCapabilityToMode(Camera device, string capability)
        {
            var cap = device.PtzSettings.GetCapability(capability);

            if (cap == null)
            {
                return null;
            }

            if (cap.Absolute)
            {
                return Capability.Absolute;
            }

            if (cap.Relative)
            {
                return Capability.Relative;
            }
            return null;
        }

        /// <summary>
        /// Returns a configuration that describes the camera passed on as argument.
        /// </summary>
        /// <param name="device">The camera for which the descriptor should be created</param>
        /// <param name="securityToken">A token which can be verified by the remoting server</param>
        /// <param name="streamId">StreamId to make sure to use correct stream if there are more that one</param>
        /// <param name="forceNoIpix">Regardless of if the Ipix is enabled or not, no Ipix information will be inluded in the xml</param>
        /// <param name="startTimeRestrictionUtc">start time for time restriction in utc</param>
        /// <param name="endTimeRestrictionUtc">end time for time restriction in utc</param>
        public CameraConfiguration BuildCameraConfiguration(Camera device, string securityToken, Guid streamId, bool forceNoIpix, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
        {
            // Returns null for a null camera or one without a Recorder. All other parts are
            // optional and stay null when the matching feature is off.
            if (device == null || device.Recorder == null)
            {
                return null;
            }

            // Takes the first stream whose id equals streamId. With no match selectedStream stays
            // null, and the configuration gets a null stream id.
            VideoOS.Shared.ServerAPI.Stream selectedStream = null;
            foreach (var stream in device.Streams)
            {
                if (stream.StreamId == streamId)
                {
                    selectedStream = stream;
                    break;
                }
            }

            IpixConfiguration ipixConfiguration = null;
            // forceNoIpix only suppresses this block. The PTZ branch below still checks
            // IpixEnabled on its own.
            if (device.IpixSettings.IpixEnabled && !forceNoIpix)
            {
                Hemisphere hemisphere = device.IpixSettings.Hemisphere;
                Position homeposition = device.IpixSettings.Homeposition;
                // Hemisphere, home position and every PTZ preset are copied into the exporter's
                // Ipix types. Each preset keeps its name and its pan, tilt and zoom.
                ipixConfiguration = new IpixConfiguration
                {
                    HemisphereConfig = new IpixConfigHemisphere(hemisphere.RadiusX, hemisphere.RadiusY,
                        hemisphere.CenterX, hemisphere.CenterY),
                    CeilingMounted = device.IpixSettings.CeilingMounted,
                    HomePositionConfig = new IpixConfigPosition(homeposition.Pan, homeposition.Tilt, homeposition.Zoom),
                    Presets = device.PtzSettings.Presets.Select(preset => new IpixConfigPreset(preset.Name, new IpixConfigPosition(preset.Position.Pan,
                        preset.Position.Tilt, preset.Position.Zoom))).ToArray()
                };
            }

            PanoramicLensConfiguration panoramicLensConfiguration = null;
            if (device.PanoramicLensSettings.PanoramicLensEnabled)
            {
                // Undefined and ImmerVision both map to Immervision. Any other lens type leaves
                // Type null.
                PanoramicLensType? type = null;
                switch (device.PanoramicLensSettings.PanoramicLensType)
                {
                    case VideoOS.Shared.ServerAPI.PanoramicLensType.Undefined:
                    case VideoOS.Shared.ServerAPI.PanoramicLensType.ImmerVision:
                        type = PanoramicLensType.Immervision;
                        break;
                }

                MountType mount;
                // Ground maps to Floor and Wall to Wall. Every other mount value, including
                // unknown ones, falls back to Ceiling.
                switch (device.PanoramicLensSettings.CameraMount)
                {
                    case CameraMountType.Ground:
                        mount = MountType.Floor;
                        break;
                    case CameraMountType.Wall:
                        mount = MountType.Wall;
                        break;
                    default:
                        {
                            mount = MountType.Ceiling;
                            break;
                        }
                }


                // The ImmerVision profile is always built when the lens is enabled, so
                // PanoramicLensSettings.ImmerVision must not be null here.
                panoramicLensConfiguration = new PanoramicLensConfiguration()
                {
                    Type = type,
                    Mount = mount,
                    ImmerVisionCfg = new PanoramicLensConfigImmerVision(device.PanoramicLensSettings.ImmerVision.LensProfileRpl,
                        device.PanoramicLensSettings.ImmerVision.LensProfileName,
                        device.PanoramicLensSettings.ImmerVision.LensProfileData,
                        device.PanoramicLensSettings.ImmerVision.LensProfileFieldOfView)
                };
            }

            PtzConfiguration ptzConfiguration = null;
            // PTZ data exists only when PtzEnabled. Ipix takes precedence over a panoramic lens,
            // and both take precedence over the physical axes. With Ipix enabled but forceNoIpix
            // true, the axes still come out Fixed while ipixConfiguration stays null.
            if (device.PtzSettings.PtzEnabled)
            {
                if (device.IpixSettings.IpixEnabled)
                {
                    ptzConfiguration = new PtzConfiguration
                    {
                        Pan = Capability.Fixed,
                        Tilt = Capability.Fixed,
                        Zoom = Capability.Fixed,
                        Extras = null
                    };
                }
                else if (device.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    // All three axes are marked Dewarped, and no extra settings are sent.
                    ptzConfiguration = new PtzConfiguration
                    {
                        Pan = Capability.Dewarped,
                        Tilt = Capability.Dewarped,
                        Zoom = Capability.Dewarped,
                        Extras = null
                    };
                }
                else
                {
                    // Each axis is mapped separately. An axis the camera does not report becomes
                    // null in the configuration.
                    var pan = DeviceCapabilityToMode(device, "pan");
                    var tilt = DeviceCapabilityToMode(device, "tilt");
                    var zoom = DeviceCapabilityToMode(device, "zoom");
                    var panCapability = device.PtzSettings.GetCapability("pan");
                    var tiltCapability = device.PtzSettings.GetCapability("tilt");

                    // The extras are passed in order: center-on-position support, whether zoom is
                    // Absolute, center-and-zoom-to-rectangle support, whether pan or tilt supports
                    // Relative, and a constant false. For example, relative-only pan gives true
                    // for the fourth value even if tilt is absent.
                    ptzConfiguration = new VideoOS.AVIExporterClient.PtzConfiguration
                    {
                        Pan = pan,
                        Tilt = tilt,
                        Zoom = zoom,
                        Extras = new PtzConfiguration.AdditionalSettings(device.PtzSettings.IsCenterOnPositionInViewSupported,
                                zoom == Capability.Absolute,
                    device.PtzSettings.IsPtzCenterAndZoomToRectangleSupported,
                    (panCapability != null && panCapability.Relative) || (tiltCapability != null && tiltCapability.Relative),
                    false)
                    };
                }
            }

            // Built from CameraAccess and its PtzSecurity. The sixth argument is the constant
            // true, not a value read from the camera.
            var userRights = new CameraUserRights(device.CameraAccess.ExportAvi,
                                                      device.CameraAccess.ExportJpeg,
                                                      device.CameraAccess.Live,
                                                      device.CameraAccess.Browse,
                                                      device.CameraAccess.PtzSecurity.ManualControl,
                                                      true,
                                                      device.CameraAccess.PtzSecurity.PresetControl);
            // Online cameras get a null toolkit string here, because the as-cast to IOfflineDevice
            // yields null.
            var cameraConfiguration = new CameraConfiguration(device.Recorder.WebServerUri,
                                                                            device.DeviceId,
                                                                            selectedStream?.StreamId,
                                                                            securityToken,
                                                                            BuildOfflineCameraToolkitString(device as IOfflineDevice, ServerConfiguration),
                                                                            startTimeRestrictionUtc,
                                                                            endTimeRestrictionUtc,
                                                                            device.Name,
                                                                            device.MaxFPS,
                                                                            userRights,
                                                                            ipixConfiguration,
                                                                            panoramicLensConfiguration,
                                                                            ptzConfiguration);

            return cameraConfiguration;
        }


        /// <summary>
        /// Returns a xml document that describe the camera passed on as argument.
        /// </summary>
        /// <param name="device">The camera for which the descriptor should be created</param>
        /// <param name="securityToken">A token which can be verified by the remoting server</param>
        /// <param name="streamId">StreamId to make sure to use correct stream if there are more that one</param>
        /// <param name="forceNoIpix">Regardless of if the Ipix is enabled or not, no Ipix information will be inluded in the xml</param>
        /// <param name="startTimeRestrictionUtc">start time for time restriction in utc</param>
        /// <param name="endTimeRestrictionUtc">end time for time restriction in utc</param>
        public XmlDocument BuildCameraConfigurationXml(Camera device, string securityToken, Guid streamId, bool forceNoIpix, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
        {
            // Builds the typed configuration first. A null result, from a null or recorder-less
            // camera, becomes a null document.
            var config = BuildCameraConfiguration(device, securityToken, streamId, forceNoIpix, startTimeRestrictionUtc, endTimeRestrictionUtc);
            return config?.CreateDeviceXml();
        }


        /// <summary>
        /// Builds an "mkv" export description with one optional video track and up to two audio
        /// tracks. All parts share the begin/end span and each carries a time restriction built
        /// from the same span. It returns null when no camera or microphone is given, or when any
        /// supplied device lacks a Recorder.
        /// </summary>
        public string BuildDeviceMKVExportXmlString(Camera camera, Microphone microphone, Speaker speaker, string securityToken, string filename, DateTime begin, DateTime end, string privacyMask, bool removableMaskLifted)
        {
            // A speaker alone is not enough; the export needs a camera or a microphone.
            if (camera == null && microphone == null)
            {
                return null;
            }

            // Each non-null device must have a Recorder, because AddDeviceSourceTrackXml reads
            // Recorder.WebServerUri for online devices.
            if ((camera != null && camera.Recorder == null)
                || (microphone != null && microphone.Recorder == null)
                || (speaker != null && speaker.Recorder == null))
            {
                return null;
            }


            var configurationXml = new XmlDocument();
            using (var memoryStream = new MemoryStream())
            {
                var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                // The true argument writes standalone="yes" into the declaration.
                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement("toolkit");
                xmlTextWriter.WriteAttributeString("type", "export");

                xmlTextWriter.WriteElementString("provider", "mkv");

                xmlTextWriter.WriteStartElement("config");

                xmlTextWriter.WriteElementString("file", filename);

                xmlTextWriter.WriteStartElement("span");
                // XmlDateTimeSerializationMode.Utc converts a Local time to UTC before formatting,
                // and writes a Utc time as is with a Z suffix.
                xmlTextWriter.WriteAttributeString("begin", XmlConvert.ToString(begin, XmlDateTimeSerializationMode.Utc));
                xmlTextWriter.WriteAttributeString("end", XmlConvert.ToString(end, XmlDateTimeSerializationMode.Utc));
                xmlTextWriter.WriteEndElement();

                // This flag is written both here at config level and on every video_decoder
                // wrapper.
                xmlTextWriter.WriteElementString("removable_masks_lifted", removableMaskLifted ? "true" : "false");

                // The video track is optional, so an audio-only export simply has no video track
                // element.
                if (camera != null)
                {
                    xmlTextWriter.WriteStartElement("track");
                    xmlTextWriter.WriteAttributeString("type", "video");

                    // With a privacy mask, the camera source is nested as toolkit(type=source,
                    // provider "mmp")/config/jpeg_encoder/apply_privacy_mask[mask]/video_decoder.
                    // The five end calls then close video_decoder, apply_privacy_mask,
                    // jpeg_encoder, config and toolkit in that order.
                    if (!string.IsNullOrWhiteSpace(privacyMask) && camera != null)
                    {
                        xmlTextWriter.WriteStartElement("toolkit");
                        xmlTextWriter.WriteAttributeString("type", "source");
                        xmlTextWriter.WriteElementString("provider", "mmp");
                        xmlTextWriter.WriteStartElement("config");
                        xmlTextWriter.WriteStartElement("jpeg_encoder");
                        xmlTextWriter.WriteStartElement("apply_privacy_mask");
                        xmlTextWriter.WriteAttributeString("mask", privacyMask);
                        xmlTextWriter.WriteStartElement("video_decoder");
                        xmlTextWriter.WriteAttributeString("removable_masks_lifted", removableMaskLifted ? "true" : "false");
                        AddDeviceSourceTrackXml(camera, securityToken, xmlTextWriter, ServerConfiguration, begin, end);
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndElement();
                    }
                    else
                    {
                        AddDeviceSourceTrackXml(camera, securityToken, xmlTextWriter, ServerConfiguration, begin, end);
                    }

                    // Closes the video track element in both the masked and unmasked case.
                    xmlTextWriter.WriteEndElement();
                }

                if (microphone != null)
                {
                    // Each audio device gets its own track element of type audio. The empty
                    // trackId makes an offline source list all of its tables.
                    AddAudioDeviceXml(microphone, string.Empty, securityToken, xmlTextWriter, ServerConfiguration, begin, end);
                }

                if (speaker != null)
                {
                    AddAudioDeviceXml(speaker, string.Empty, securityToken, xmlTextWriter, ServerConfiguration, begin, end);
                }

                // Closes config and then the outer export toolkit.
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndDocument();
                // Flush pushes the buffered text into the MemoryStream. Without it, Load would see
                // an incomplete document.
                xmlTextWriter.Flush();

                // Rewinds the stream so Load reads from the start. Load also throws XmlException
                // if the nesting above is broken.
                memoryStream.Position = 0;
                configurationXml.Load(memoryStream);

                // The writer is closed only after loading. Disposing the stream at the end of the
                // using block releases the buffer.
                xmlTextWriter.Close();
            }

            return configurationXml.OuterXml;
        }

        /// <summary>
        /// Builds an "mpms" export description for one device. Config holds span, flag, one source
        /// track, bank_path, and a table with name, description and meta_data, followed by optional
        /// authorization, encryption and signing. It returns null for a null device or one without
        /// a Recorder.
        /// </summary>
        public string BuildDeviceExportXmlString(MediaDevice device, string trackId, string securityToken, SmartClientPlayerExportConfiguration exportConfiguration, bool removableMaskLifted)
        {
            if (device == null || device.Recorder == null)
            {
                return null;
            }

            // Null for microphones, speakers and metadata devices. That disables the privacy-mask
            // wrapper, the Camera type entry and the Ipix and panoramic entries.
            var camera = device as Camera;

            var configurationXml = new XmlDocument();
            using (var memoryStream = new MemoryStream())
            {
                var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement("toolkit");
                xmlTextWriter.WriteAttributeString("type", "export");

                xmlTextWriter.WriteElementString("provider", "mpms");

                xmlTextWriter.WriteStartElement("config");

                xmlTextWriter.WriteStartElement("span");
                xmlTextWriter.WriteAttributeString("begin", XmlConvert.ToString(exportConfiguration.BeginTime, XmlDateTimeSerializationMode.Utc));
                xmlTextWriter.WriteAttributeString("end", XmlConvert.ToString(exportConfiguration.EndTime, XmlDateTimeSerializationMode.Utc));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteElementString("removable_masks_lifted", removableMaskLifted ? "true" : "false");

                xmlTextWriter.WriteStartElement("track");

                // A privacy mask is applied only to cameras; a mask given for an audio device is
                // ignored.
                if (!string.IsNullOrWhiteSpace(exportConfiguration.PrivacyMask) && camera != null)
                {
                    xmlTextWriter.WriteStartElement("toolkit");
                    xmlTextWriter.WriteAttributeString("type", "source");
                    xmlTextWriter.WriteElementString("provider", "mmp");
                    xmlTextWriter.WriteStartElement("config");
                    xmlTextWriter.WriteStartElement("jpeg_encoder");
                    xmlTextWriter.WriteStartElement("apply_privacy_mask");
                    xmlTextWriter.WriteAttributeString("mask", exportConfiguration.PrivacyMask);
                    xmlTextWriter.WriteStartElement("video_decoder");
                    xmlTextWriter.WriteAttributeString("removable_masks_lifted", removableMaskLifted ? "true" : "false");
                    AddDeviceSourceTrackXml(device, trackId, securityToken, xmlTextWriter, ServerConfiguration, exportConfiguration.BeginTime, exportConfiguration.EndTime);
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                }
                else
                {
                    AddDeviceSourceTrackXml(device, trackId, securityToken, xmlTextWriter, ServerConfiguration, exportConfiguration.BeginTime, exportConfiguration.EndTime);
                }

                xmlTextWriter.WriteEndElement();

                // bank_path and table are siblings of track inside config, written after the track
                // is closed.
                xmlTextWriter.WriteElementString("bank_path", exportConfiguration.ExportPath);

                // Written as "true" or "false" from ReExportEnabled.
                xmlTextWriter.WriteStartElement("table");

                xmlTextWriter.WriteAttributeString("reexport_enabled", exportConfiguration.ReExportEnabled ? "true" : "false");

                // The table is named after the trackId passed in, even when it is empty.
                xmlTextWriter.WriteElementString("name", trackId);

                xmlTextWriter.WriteElementString("description", SecurityElement.Escape(device.Name));

                xmlTextWriter.WriteStartElement("meta_data");

                // Holds the device kind. A MediaDevice of any other type gets a device_type entry
                // with no text.
                xmlTextWriter.WriteStartElement("entry");
                xmlTextWriter.WriteAttributeString("key", "device_type");

                if (camera != null)
                {
                    xmlTextWriter.WriteValue("Camera");
                }
                else if (device is Microphone)
                {
                    xmlTextWriter.WriteValue("Microphone");
                }
                else if (device is Speaker)
                {
                    xmlTextWriter.WriteValue("Speaker");
                }
                else if (device is MetadataDevice)
                {
                    xmlTextWriter.WriteValue("Metadata");
                }

                xmlTextWriter.WriteEndElement();

                // The comment entry is written only when a DeviceComment exists with non-blank
                // text. Its value is first passed through XmlEncoders.XmlEncodeValue.
                if (exportConfiguration.DeviceComment != null && !string.IsNullOrWhiteSpace(exportConfiguration.DeviceComment.Text))
                {
                    xmlTextWriter.WriteStartElement("entry");
                    xmlTextWriter.WriteAttributeString("key", "deviceComment");
                    xmlTextWriter.WriteValue(XmlEncoders.XmlEncodeValue(exportConfiguration.DeviceComment.Text));
                    xmlTextWriter.WriteEndElement();
                }

                // These helpers write their own entry elements inside meta_data, and only for
                // cameras whose Ipix or panoramic lens is enabled.
                if (camera != null)
                {
                    WriteIpixInformation(xmlTextWriter, camera);
                    WritePanoramicLensInformation(xmlTextWriter, camera);
                }

                // Closes meta_data; the next close ends table.
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();


                // With Encrypt set, EncryptPassword is written twice: in authorization/password
                // and in encryption/password. An EncryptionStrength not listed in the switch
                // yields an encryption element without algorithm or strength.
                if (exportConfiguration.Encrypt)
                {
                    xmlTextWriter.WriteStartElement("authorization");
                    xmlTextWriter.WriteAttributeString("method", "anonymous");
                    xmlTextWriter.WriteStartElement("password");
                    xmlTextWriter.WriteValue(exportConfiguration.EncryptPassword);
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();

                    xmlTextWriter.WriteStartElement("encryption");
                    switch (exportConfiguration.EncryptionStrength)
                    {
                        case EncryptionStrength.DES56:
                            xmlTextWriter.WriteAttributeString("algorithm", "DES");
                            xmlTextWriter.WriteAttributeString("strength", "56");
                            break;

                        case EncryptionStrength.AES128:
                            xmlTextWriter.WriteAttributeString("algorithm", "AES");
                            xmlTextWriter.WriteAttributeString("strength", "128");
                            break;

                        case EncryptionStrength.AES192:
                            xmlTextWriter.WriteAttributeString("algorithm", "AES");
                            xmlTextWriter.WriteAttributeString("strength", "192");
                            break;

                        case EncryptionStrength.AES256:
                            xmlTextWriter.WriteAttributeString("algorithm", "AES");
                            xmlTextWriter.WriteAttributeString("strength", "256");
                            break;
                    }
                    xmlTextWriter.WriteElementString("password", exportConfiguration.EncryptPassword);
                    xmlTextWriter.WriteEndElement();
                }

                // Signing asks for recorded signatures to be included and for new signatures to be
                // generated for the export.
                if (exportConfiguration.SignData)
                {
                    xmlTextWriter.WriteStartElement("signing");
                    xmlTextWriter.WriteAttributeString("recorded_signatures", "include");
                    xmlTextWriter.WriteAttributeString("exported_signatures", "generate");
                    xmlTextWriter.WriteEndElement();
                }
                // Closes config, then the outer toolkit element.
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();

                memoryStream.Position = 0;
                configurationXml.Load(memoryStream);

                xmlTextWriter.Close();
            }

            return configurationXml.OuterXml;
        }

        /// <summary>
        /// Builds an "mpsi" JPEG still-image export for one camera. Config holds span, flag, one
        /// track, codec_name, directory and time_zone. It returns null for a null camera or one
        /// without a Recorder.
        /// </summary>
        public string BuildDeviceStillImageExportXmlString(Camera device, string securityToken, StillImageExportConfiguration exportConfiguration, bool removableMaskLifted)
        {
            if (device == null || device.Recorder == null)
            {
                return null;
            }

            var camera = device;
            var addTimeStamp = exportConfiguration.AddTimeStamp;
            // A mask of only whitespace counts as no mask.
            var addPrivacyMask = !string.IsNullOrWhiteSpace(exportConfiguration.PrivacyMask);

            var configurationXml = new XmlDocument();
            using (var memoryStream = new MemoryStream())
            {
                var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement("toolkit");
                xmlTextWriter.WriteAttributeString("type", "export");

                xmlTextWriter.WriteElementString("provider", "mpsi");

                xmlTextWriter.WriteStartElement("config");

                xmlTextWriter.WriteStartElement("span");
                xmlTextWriter.WriteAttributeString("begin", XmlConvert.ToString(exportConfiguration.BeginTime, XmlDateTimeSerializationMode.Utc));
                xmlTextWriter.WriteAttributeString("end", XmlConvert.ToString(exportConfiguration.EndTime, XmlDateTimeSerializationMode.Utc));
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteElementString("removable_masks_lifted", removableMaskLifted ? "true" : "false");

                xmlTextWriter.WriteStartElement("track");

                // The "mmp" wrapper is written when a timestamp, a privacy mask or both are
                // requested. Otherwise the plain source toolkit goes straight into the track.
                if ((exportConfiguration.AddTimeStamp || !string.IsNullOrWhiteSpace(exportConfiguration.PrivacyMask)) && camera != null)
                {
                    xmlTextWriter.WriteStartElement("toolkit");
                    xmlTextWriter.WriteAttributeString("type", "source");
                    xmlTextWriter.WriteElementString("provider", "mmp");
                    xmlTextWriter.WriteStartElement("config");
                    xmlTextWriter.WriteStartElement("jpeg_encoder");

                    // Optional elements are opened in the order time_stamp_overlay, then
                    // apply_privacy_mask, and closed in reverse below. With both set the chain is
                    // jpeg_encoder/time_stamp_overlay/apply_privacy_mask/video_decoder/toolkit;
                    // with only a timestamp it is
                    // jpeg_encoder/time_stamp_overlay/video_decoder/toolkit.
                    if (addTimeStamp)
                    {
                        xmlTextWriter.WriteStartElement("time_stamp_overlay");
                        xmlTextWriter.WriteAttributeString("time_zone", exportConfiguration.TimeZone);
                    }

                    if (addPrivacyMask)
                    {
                        xmlTextWriter.WriteStartElement("apply_privacy_mask");
                        xmlTextWriter.WriteAttributeString("mask", exportConfiguration.PrivacyMask);
                    }

                    xmlTextWriter.WriteStartElement("video_decoder");
                    // Unlike the video and database exports, the still-image decoder also gets
                    // normalize_pixel_aspect_ratio.
                    xmlTextWriter.WriteAttributeString("normalize_pixel_aspect_ratio", "true");
                    xmlTextWriter.WriteAttributeString("removable_masks_lifted", removableMaskLifted ? "true" : "false");

                    AddDeviceSourceTrackXml(device, securityToken, xmlTextWriter, ServerConfiguration, exportConfiguration.BeginTime, exportConfiguration.EndTime);
                    // Closes video_decoder. The conditional closes that follow must match the
                    // conditional opens above, or Load throws.
                    xmlTextWriter.WriteEndElement();

                    if (addPrivacyMask)
                    {
                        xmlTextWriter.WriteEndElement();
                    }

                    if (addTimeStamp)
                    {
                        xmlTextWriter.WriteEndElement();
                    }

                    // Closes jpeg_encoder, config and the "mmp" toolkit.
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                }
                else
                {
                    AddDeviceSourceTrackXml(device, securityToken, xmlTextWriter, ServerConfiguration, exportConfiguration.BeginTime, exportConfiguration.EndTime);
                }


                // Closes track in both branches.
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteElementString("codec_name", "JPEG");

                xmlTextWriter.WriteElementString("directory", exportConfiguration.ExportPath);

                // The same TimeZone value is used by the overlay attribute and by this element.
                xmlTextWriter.WriteElementString("time_zone", exportConfiguration.TimeZone);

                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();

                memoryStream.Position = 0;
                configurationXml.Load(memoryStream);

                xmlTextWriter.Close();
            }

            return configurationXml.OuterXml;
        }

        /// <summary>
        /// Adds a meta_data entry with key ipixInformation holding an IpixSettings element, only
        /// when Ipix is enabled. Hemisphere and home position are written only when present, and
        /// CeilingMounted only when true.
        /// </summary>
        private static void WriteIpixInformation(XmlTextWriter writer, Camera camera)
        {
            if (camera.IpixSettings != null && camera.IpixSettings.IpixEnabled)
            {
                writer.WriteStartElement("entry");
                writer.WriteAttributeString("key", "ipixInformation");

                writer.WriteStartElement("IpixSettings");

                if (camera.IpixSettings.IpixEnabled == true)
                {
                    writer.WriteStartElement("IpixEnabled");
                    // WriteValue(bool) writes the lowercase text "true".
                    writer.WriteValue(camera.IpixSettings.IpixEnabled);
                    writer.WriteEndElement();

                    if (camera.IpixSettings.Hemisphere != null)
                    {
                        writer.WriteStartElement("Hemisphere");
                        writer.WriteStartElement("RadiusX");
                        // Invariant culture keeps a dot as decimal separator, so a radius of 0.5
                        // is written "0.5" under any user culture and not "0,5".
                        writer.WriteValue(camera.IpixSettings.Hemisphere.RadiusX.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteStartElement("RadiusY");
                        writer.WriteValue(camera.IpixSettings.Hemisphere.RadiusY.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteStartElement("CenterX");
                        writer.WriteValue(camera.IpixSettings.Hemisphere.CenterX.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteStartElement("CenterY");
                        writer.WriteValue(camera.IpixSettings.Hemisphere.CenterY.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }

                    if (camera.IpixSettings.Homeposition != null)
                    {
                        writer.WriteStartElement("Homeposition");
                        writer.WriteStartElement("Pan");
                        writer.WriteValue(camera.IpixSettings.Homeposition.Pan.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteStartElement("Tilt");
                        writer.WriteValue(camera.IpixSettings.Homeposition.Tilt.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteStartElement("Zoom");
                        writer.WriteValue(camera.IpixSettings.Homeposition.Zoom.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }

                    // A false CeilingMounted writes no element at all, so readers must treat its
                    // absence as false.
                    if (camera.IpixSettings.CeilingMounted == true)
                    {
                        writer.WriteStartElement("CeilingMounted");
                        writer.WriteValue(camera.IpixSettings.CeilingMounted);
                        writer.WriteEndElement();
                    }
                }

                // Closes IpixSettings, then the entry element.
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Adds a meta_data entry with key panoramicLensInformation, only when the lens is enabled.
        /// Type and mount are written as enum names through ToString, and the ImmerVision profile
        /// only when present.
        /// </summary>
        private static void WritePanoramicLensInformation(XmlTextWriter writer, Camera camera)
        {
            if (camera.PanoramicLensSettings != null && camera.PanoramicLensSettings.PanoramicLensEnabled)
            {
                writer.WriteStartElement("entry");
                writer.WriteAttributeString("key", "panoramicLensInformation");
                writer.WriteStartElement("PanoramicLensSettings");

                if (camera.PanoramicLensSettings.PanoramicLensEnabled == true)
                {
                    writer.WriteStartElement("PanoramicLensEnabled");
                    writer.WriteValue(camera.PanoramicLensSettings.PanoramicLensEnabled);
                    writer.WriteEndElement();
                    writer.WriteStartElement("PanoramicLensType");
                    // The server's own enum name is written here, not the exporter's mapped type
                    // used by BuildCameraConfiguration.
                    writer.WriteValue(camera.PanoramicLensSettings.PanoramicLensType.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("CameraMount");
                    writer.WriteValue(camera.PanoramicLensSettings.CameraMount.ToString());
                    writer.WriteEndElement();
                    if (camera.PanoramicLensSettings.ImmerVision != null)
                    {
                        writer.WriteStartElement("ImmerVision");
                        writer.WriteStartElement("LensProfileName");
                        writer.WriteValue(camera.PanoramicLensSettings.ImmerVision.LensProfileName);
                        writer.WriteEndElement();
                        writer.WriteStartElement("LensProfileData");
                        writer.WriteValue(camera.PanoramicLensSettings.ImmerVision.LensProfileData);
                        writer.WriteEndElement();
                        writer.WriteStartElement("LensProfileRpl");
                        writer.WriteValue(camera.PanoramicLensSettings.ImmerVision.LensProfileRpl);
                        writer.WriteEndElement();
                        writer.WriteStartElement("LensProfileFieldOfView");
                        writer.WriteValue(camera.PanoramicLensSettings.ImmerVision.LensProfileFieldOfView);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                }

                // Closes PanoramicLensSettings, then the entry element.
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }


        /// <summary>
        /// Create XML containing connection information for device
        /// </summary>
        /// <param name="device">Device that will get a source track</param>
        public string BuildDeviceTrackXmlString(Device device, string securityToken)
        {
            // Produces a standalone document holding only the device's source toolkit, with no
            // time restriction. The MinValue bounds are ignored because false is passed. It
            // returns null for a null device or one without a Recorder.
            if (device == null || device.Recorder == null)
            {
                return null;
            }

            var configurationXml = new XmlDocument();
            using (var memoryStream = new MemoryStream())
            {
                var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                xmlTextWriter.WriteStartDocument(true);

                AddDeviceSourceTrackXml(device, securityToken, xmlTextWriter, ServerConfiguration, DateTime.MinValue, DateTime.MinValue, false);

                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();

                memoryStream.Position = 0;
                // Loading checks that the fragment is well formed before OuterXml returns it.
                configurationXml.Load(memoryStream);

                xmlTextWriter.Close();
            }

            return configurationXml.OuterXml;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a Device that is not a MediaDevice. An empty
        /// trackId means no particular track.
        /// </summary>
        private static void AddDeviceSourceTrackXml(Device device, string securityToken,
            XmlTextWriter xmlTextWriter, IServerConfiguration serverConfiguration, DateTime timerestrictionStartTime, DateTime timerestrictionEndTime, bool bAddTimeRestrictionXML = true)
        {
            AddDeviceSourceTrackXml((MediaDevice)device, string.Empty, securityToken, xmlTextWriter, serverConfiguration, timerestrictionStartTime, timerestrictionEndTime, bAddTimeRestrictionXML);
        }

        /// <summary>
        /// Create XML containing connection information for a trackId of device
        /// </summary>
        /// <param name="device">Device that will get a source track</param>
        /// <param name="trackId">Trackid to lookup</param>
        private static void AddDeviceSourceTrackXml(MediaDevice device, string trackId, string securityToken,
    XmlTextWriter xmlTextWriter, IServerConfiguration serverConfiguration, DateTime timerestrictionStartTime, DateTime timerestrictionEndTime, bool bAddTimeRestrictionXML = true)
        {
            // Writes one source toolkit element. An IOfflineDevice gets provider "mpms" with
            // archive tables, bank path and optional password. Any other device gets provider "is"
            // with media type, server URI, device id, token authorization and an optional time
            // restriction.
            xmlTextWriter.WriteStartElement("toolkit");
            xmlTextWriter.WriteAttributeString("type", "source");

            // The offline test comes first, so an offline camera never reaches the online branch
            // that uses Recorder.
            if (device is IOfflineDevice)
            {
                xmlTextWriter.WriteElementString("provider", "mpms");
                xmlTextWriter.WriteStartElement("config");
                xmlTextWriter.WriteStartElement("table");

                var offlineDevice = device as IOfflineDevice;
                var offlineSource = serverConfiguration.GetOfflineSource(offlineDevice.SourceId);

                xmlTextWriter.WriteAttributeString("include_archives", offlineSource.IncludeArchives ? "yes" : "no");

                // An empty trackId lists every table of the offline source, while a non-empty one
                // names only that track. For example, trackId "T2" writes a single name "T2"
                // whatever TableNames holds.
                if (string.IsNullOrEmpty(trackId))
                {
                    foreach (var tableName in offlineSource.TableNames)
                    {
                        xmlTextWriter.WriteElementString("name", tableName);
                    }
                }
                else
                {
                    xmlTextWriter.WriteElementString("name", trackId);
                }

                xmlTextWriter.WriteStartElement("bank");
                xmlTextWriter.WriteElementString("path", offlineSource.BankPath);

                if (offlineSource.IsEncrypted)
                {
                    xmlTextWriter.WriteStartElement("authorization");
                    xmlTextWriter.WriteAttributeString("method", "anonymous");
                    xmlTextWriter.WriteElementString("password", offlineSource.ClearPassword);
                    xmlTextWriter.WriteEndElement();
                }

                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();
            }
            else
            {
                xmlTextWriter.WriteElementString("provider", "is");
                xmlTextWriter.WriteStartElement("config");

                // Camera gives Video, speaker and microphone give Audio, MetadataDevice gives
                // MetaData. Any other device writes no media_type element.
                string mediaType = null;
                switch (device)
                {
                    case Camera _:
                        mediaType = "Video";
                        break;
                    case Speaker _:
                    case Microphone _:
                        mediaType = "Audio";
                        break;
                    case MetadataDevice _:
                        mediaType = "MetaData";
                        break;
                }

                if (mediaType != null)
                {
                    xmlTextWriter.WriteElementString("media_type", mediaType);
                }

                // Recorder.WebServerUri is dereferenced here, so online devices must have a
                // Recorder; every public caller checks this first.
                xmlTextWriter.WriteElementString("server_uri", device.Recorder.WebServerUri.ToString());
                xmlTextWriter.WriteStartElement("device_id");
                // The track_id attribute is added only when a trackId is given and the device's
                // tracks came from configuration. Otherwise only the device id text identifies the
                // source.
                if (!string.IsNullOrEmpty(trackId) && device.TracksReadFromConfiguration)
                {
                    xmlTextWriter.WriteAttributeString("track_id", trackId);
                }
                xmlTextWriter.WriteValue(device.DeviceId.ToString());
                xmlTextWriter.WriteEndElement();
                // The security token is sent as token authorization, and the token element is
                // marked with update_key "istoken".
                xmlTextWriter.WriteStartElement("authorization");
                xmlTextWriter.WriteAttributeString("method", "token");
                xmlTextWriter.WriteStartElement("token");
                xmlTextWriter.WriteAttributeString("update_key", "istoken");
                xmlTextWriter.WriteValue(securityToken);
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();

                // When enabled, the bounds are written as given, with no check that start precedes
                // end.
                if (bAddTimeRestrictionXML)
                {
                    WriteTimeRestrictionXml(xmlTextWriter, timerestrictionStartTime, timerestrictionEndTime);
                }

                // Closes config; the final close below ends the toolkit in both branches.
                xmlTextWriter.WriteEndElement();
            }

            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Wraps one source toolkit in a track element of type audio. The time restriction is
        /// always written from begin and end.
        /// </summary>
        public static void AddAudioDeviceXml(MediaDevice device, string trackId, string securityToken, XmlTextWriter writer, IServerConfiguration configuration, DateTime begin, DateTime end)
        {
            writer.WriteStartElement("track");
            writer.WriteAttributeString("type", "audio");

            AddDeviceSourceTrackXml(device, trackId, securityToken, writer, configuration, begin, end);
            writer.WriteEndElement();
        }

        internal OfflineSourceInfo GetOfflineSource(IOfflineDevice device)
        {
            // Looks up the offline source by the device's SourceId. A null device throws
            // NullReferenceException.
            return ServerConfiguration.GetOfflineSource(device.SourceId);
        }

        private static void WriteTimeRestrictionXmlIfValid(XmlTextWriter xmlTextWriter, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
        {
            // Writes only when start is strictly before end. Equal bounds, such as both from
            // DateTime.MinValue, produce no element.
            if (startTimeRestrictionUtc < endTimeRestrictionUtc)
            {
                WriteTimeRestrictionXml(xmlTextWriter, startTimeRestrictionUtc, endTimeRestrictionUtc);
            }
        }

        private static void WriteTimeRestrictionXml(XmlTextWriter xmlTextWriter, DateTime startTimeRestrictionUtc, DateTime endTimeRestrictionUtc)
        {
            // Both bounds go through XmlConvert in Utc mode, so Local times are converted to UTC
            // before formatting.
            xmlTextWriter.WriteStartElement("timerestriction");
            xmlTextWriter.WriteElementString("starttime", XmlConvert.ToString(startTimeRestrictionUtc, XmlDateTimeSerializationMode.Utc));
            xmlTextWriter.WriteElementString("endtime", XmlConvert.ToString(endTimeRestrictionUtc, XmlDateTimeSerializationMode.Utc));
            xmlTextWriter.WriteEndElement();
        }


        /// <summary>
        /// Handler for ServiceChannelController.HardwareMoved, subscribed in Init. It queues the
        /// work on the WPF dispatcher and returns at once, so the configuration update and the
        /// event run later on the UI thread. Application.Current must exist when a message arrives.
        /// </summary>
        public void ServiceChannelController_HardwareMoved(object sender, MessageHardwareMovedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Lets the server configuration move the hardware from the source to the
                // destination recording server, and returns the ids of the items that changed.
                var changedIds = ServerConfiguration.HardwareMoved(e.Data.HardwareId, e.Data.SourceRecordingServerId, e.Data.DestinationRecordingServerId);
                // Null or empty results raise nothing, so subscribers only hear about moves that
                // changed something.
                if (changedIds != null && changedIds.Length > 0)
                {
                    HardwareMovedEvent?.Invoke(this, new HardwareMovedEventArgs(changedIds));
                }
            }));
        }
    }
}
