/*
 * Builds the in-memory configuration that describes an offline system and writes it out as XML.
 * CreateOfflineConfigurationInfo is the shared starting point: it makes a configuration with one
 * recorder, one empty root group per device kind, plugin license entries and a single bookmark
 * server option. CreateSystemInformation returns that default, and ValidateOfflineConfiguration
 * fills gaps in an existing configuration. ExportSystemInfomation takes a fresh default, fills its
 * single recorder and first groups from the devices chosen for export, and hands it to
 * ConfigurationInfoConverter for serialization. Each default server, recorder and group gets a new
 * GUID, so repeated calls produce different ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.ExtensionPlugins.Audio;
using VideoOS.RemoteClient.Application.Data.Offline.resources;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Utility methods for working with the offline configuration
    /// </summary>
    internal static class OfflineConfigurationUtil
    {
        /// <summary>
        /// Generates an in-memory system information
        /// </summary>
        /// <remarks> This method does not connects to the ManagementServer</remarks>
        /// <returns>An in-memory system information</returns>
        internal static IConfigurationInfoOffline CreateSystemInformation()
        {
            // Starting from null makes ValidateOfflineConfiguration build a complete default
            // configuration instead of patching one, so each call yields new server, recorder and
            // group GUIDs.
            IConfigurationInfoOffline configurationInfoOffline = null;
            ValidateOfflineConfiguration(ref configurationInfoOffline);
            return configurationInfoOffline;
        }

        /// <summary>
        /// Checks the configuration information represented by configurationInfo. If some nodes are missing default 
        /// nodes will be added (such as: recorders, server options, etc).
        /// </summary>
        /// <param name="configurationInfo">The configuration information to check for consistency</param>
        internal static void ValidateOfflineConfiguration(ref IConfigurationInfoOffline configurationInfo)
        {
            // A null input is replaced through the ref parameter, which is how the caller receives
            // the new object; a non-null input is changed in place.
            if (configurationInfo == null)
            {
                configurationInfo = CreateOfflineConfigurationInfo();
            }
            else
            {
                // Missing or empty recorders get one default recorder and the method returns at
                // once, so in that case the group checks and the bookmark option below are not
                // applied to this object.
                if (configurationInfo.Recorders == null || configurationInfo.Recorders.Length == 0)
                {
                    configurationInfo.Recorders = new RecorderInfo[] { CreateOfflineRecorder() };
                    return;
                }
                // Each null or empty group list is replaced with a single root group holding no
                // devices, so later code can index element 0.
                if (configurationInfo.CameraGroups == null || configurationInfo.CameraGroups.Length == 0)
                {
                    configurationInfo.CameraGroups = CreateOfflineCameraGroupInfos();
                }
                if (configurationInfo.MicrophoneGroups == null || configurationInfo.MicrophoneGroups.Length == 0)
                {
                    configurationInfo.MicrophoneGroups = CreateOfflineMicrophoneGroupInfos();
                }
                if (configurationInfo.SpeakerGroups == null || configurationInfo.SpeakerGroups.Length == 0)
                {
                    configurationInfo.SpeakerGroups = CreateOfflineSpeakerGroupInfos();
                }
                if (configurationInfo.MetadataDeviceGroups == null || configurationInfo.MetadataDeviceGroups.Length == 0)
                {
                    configurationInfo.MetadataDeviceGroups = CreateOfflineMetadataGroupInfos();
                }
                // Null options become an empty array so the LINQ below has a sequence to
                // enumerate.
                if (configurationInfo.ServerOptions == null)
                {
                    configurationInfo.ServerOptions = new ServerOption[0];
                }

                // Add or replace Bookmark server option
                configurationInfo.ServerOptions =
                    configurationInfo.ServerOptions
                                     .Where(i => i.IsValid() && !string.Equals(i.Key, "bookmark", StringComparison.OrdinalIgnoreCase))
                                     .Concat(new[]
                                             {
                                                 new ServerOption() {Key = "bookmark", Value = "true"}
                                             })
                                     .ToArray();
            }
        }

        /// <summary>
        /// Adds the system information to the XmlWriter represented by writer.
        /// </summary>
        /// <param name="writer">The XmlWriter to use when generating the configuration information XML</param>
        /// <param name="exportedCameras">A list of the camera properties selected for export</param>
        /// <param name="exportedMicrophones">A list of the microphone properties selected for export</param>
        /// <param name="exportedSpeakers">A list of the speaker properties selected for export</param>
        /// <param name="exportedMetadataDevices">A list of the metadata device properties selected for export</param>
        /// <param name="databaseInfos">A dictionary containing all the databases available for export</param>
        /// <param name="exportPath">The path to the project that is being exported</param>
        /// <param name="offlineEncryptionHelper">The encryption helper to use.</param>
        /// <param name="projectEncryptionStrength">The encryption strength to use in the project.</param>
        /// <param name="encryptionHelperVersion">The version of the encryption helper to use.</param>
        internal static void ExportSystemInfomation(XmlWriter writer,
            List<ExportCameraInfo> exportedCameras,
            List<ExportMicrophoneInfo> exportedMicrophones,
            List<ExportSpeakerInfo> exportedSpeakers,
            List<ExportMetadataDeviceInfo> exportedMetadataDevices,
            Dictionary<Guid, OfflineDatabaseInfo> databaseInfos,
            string exportPath,
            string projectPassword,
            OfflineEncryptionHelper offlineEncryptionHelper,
            EncryptionStrength projectEncryptionStrength,
            ref Version encryptionHelperVersion)
        {
            // Null device lists are treated as empty, which sends that device kind into its else
            // branch below and clears its group list.
            if (exportedCameras == null)
            {
                exportedCameras = new List<ExportCameraInfo>();
            }
            if (exportedMicrophones == null)
            {
                exportedMicrophones = new List<ExportMicrophoneInfo>();
            }
            if (exportedSpeakers == null)
            {
                exportedSpeakers = new List<ExportSpeakerInfo>();
            }
            if (exportedMetadataDevices == null)
            {
                exportedMetadataDevices = new List<ExportMetadataDeviceInfo>();
            }
            // With no database map nothing is written to the writer at all; the method returns
            // before any configuration is built.
            if (databaseInfos == null)
                return;

            // Starts from a fresh default configuration; its single recorder and the first group
            // of each kind are filled in below, so the exported result always describes one
            // recorder.
            var systemInformation = CreateOfflineConfigurationInfo();
            // The cast succeeds because CreateOfflineRecorder constructs an OfflineRecorderInfo.
            var recorderInfo = systemInformation.Recorders[0] as OfflineRecorderInfo;

            // One offline source per database entry, in dictionary enumeration order; with three
            // databases sourceIndex runs 0, 1, 2 and fills all three slots.
            recorderInfo.OfflineSources = new OfflineSourceInfo[databaseInfos.Count];
            int sourceIndex = 0;
            foreach (var databaseInfo in databaseInfos.Values)
            {
                recorderInfo.OfflineSources[sourceIndex] = new OfflineSourceInfo();
                recorderInfo.OfflineSources[sourceIndex].SourceId = databaseInfo.SourceId;
                recorderInfo.OfflineSources[sourceIndex].BankPath = databaseInfo.Path;
                // Every source includes archives, is typed sequence-only and carries the same
                // project password.
                recorderInfo.OfflineSources[sourceIndex].IncludeArchives = true;
                // TableNames receives a new array built from the database's track ids.
                recorderInfo.OfflineSources[sourceIndex].TableNames = databaseInfo.TrackIds.ToArray();
                recorderInfo.OfflineSources[sourceIndex].ClearPassword = projectPassword;
                recorderInfo.OfflineSources[sourceIndex].DatabaseType = OfflineDatabaseType.SequenceOnly;
                sourceIndex++;
            }

            ///////////////////////////////
            // Setup the microphone information
            Guid recorderId = systemInformation.Recorders[0].RecorderId;
            // These id lists record which microphones, speakers and metadata devices actually made
            // it into the configuration; the camera section reads them to build device mappings,
            // so it has to run after those three sections.
            List<Guid> microphoneIds = new List<Guid>();
            List<Guid> speakerIds = new List<Guid>();
            List<Guid> metadataDevicesIds = new List<Guid>();

            // Only microphones whose DeviceId is a key in databaseInfos are kept; the rest are
            // skipped, so the group and recorder arrays can be shorter than exportedMicrophones.
            // Three selected microphones with only two in the map give arrays of length two.
            if (exportedMicrophones.Count > 0)
            {
                List<OfflineMicrophoneInfo> microphoneInfoCol = new List<OfflineMicrophoneInfo>();

                for (int i = 0; i < exportedMicrophones.Count; i++)
                {
                    ExportMicrophoneInfo microphoneInfo = exportedMicrophones[i];
                    if (!databaseInfos.ContainsKey(microphoneInfo.Microphone.DeviceId))
                        continue;
                    OfflineMicrophoneInfo microphone = new OfflineMicrophoneInfo();
                    microphone.DeviceId = microphoneInfo.Microphone.DeviceId;
                    microphone.DeviceIndex = microphoneInfo.Microphone.DeviceIndex;
                    microphone.Name = microphoneInfo.Microphone.Name;
                    microphone.RecorderId = recorderId;
                    // The offline microphone is granted browse, sequence retrieval and database
                    // export rights, whatever rights the source device had.
                    microphone.MicrophoneSecurity = new MicrophoneSecurityInfo();
                    microphone.MicrophoneSecurity.Browse = true;
                    microphone.MicrophoneSecurity.GetSequences = true;
                    microphone.MicrophoneSecurity.ExportDatabase = true;
                    // SourceId ties the device to the OfflineSourceInfo built above from the same
                    // database entry.
                    microphone.SourceId = databaseInfos[microphoneInfo.Microphone.DeviceId].SourceId;

                    microphoneIds.Add(microphone.DeviceId);
                    microphoneInfoCol.Add(microphone);
                }

                // All kept microphones go into the first and only default microphone group.
                systemInformation.MicrophoneGroups[0].Microphones = microphoneIds.ToArray();
                systemInformation.Recorders[0].Microphones = microphoneInfoCol.ToArray();
            }
            else
            {
                // With nothing selected, the microphone group list is emptied rather than left
                // holding an empty default group.
                systemInformation.MicrophoneGroups = new MicrophoneGroupInfo[0];
            }

            //////////////////////////////
            // Setup the speaker information
            if (exportedSpeakers.Count > 0)
            {
                List<OfflineSpeakerInfo> speakerInfoCol = new List<OfflineSpeakerInfo>();

                for (int i = 0; i < exportedSpeakers.Count; i++)
                {
                    ExportSpeakerInfo speakerInfo = exportedSpeakers[i];
                    if (!databaseInfos.ContainsKey(speakerInfo.Speaker.DeviceId))
                        continue;
                    OfflineSpeakerInfo speaker = new OfflineSpeakerInfo();
                    speaker.DeviceId = speakerInfo.Speaker.DeviceId;
                    speaker.Name = speakerInfo.Speaker.Name;
                    speaker.DeviceIndex = speakerInfo.Speaker.DeviceIndex;
                    speaker.RecorderId = recorderId;
                    speaker.SpeakerSecurity = new SpeakerSecurityInfo();
                    speaker.SpeakerSecurity.Browse = true;
                    speaker.SpeakerSecurity.GetSequences = true;
                    speaker.SpeakerSecurity.ExportDatabase = true;
                    speaker.SourceId = databaseInfos[speakerInfo.Speaker.DeviceId].SourceId;

                    speakerIds.Add(speaker.DeviceId);
                    speakerInfoCol.Add(speaker);
                }

                systemInformation.SpeakerGroups[0].Speakers = speakerIds.ToArray();
                systemInformation.Recorders[0].Speakers = speakerInfoCol.ToArray();
            }
            else
            {
                // No selected speakers leaves the configuration with no speaker groups.
                systemInformation.SpeakerGroups = new SpeakerGroupInfo[0];
            }

            // /////////////////////////////
            // Setup the metadatadevice information

            if (exportedMetadataDevices.Count > 0)
            {
                // Metadata devices are filtered by databaseInfos the same way, and also carry a
                // copy of each of their metadata types.
                List<OfflineMetadataDeviceInfo> metadataDeviceInfoCol = new List<OfflineMetadataDeviceInfo>();

                for (int i = 0; i < exportedMetadataDevices.Count; i++)
                {
                    ExportMetadataDeviceInfo metadataDeviceInfo = exportedMetadataDevices[i];
                    if (!databaseInfos.ContainsKey(metadataDeviceInfo.MetadataDevice.DeviceId))
                        continue;
                    OfflineMetadataDeviceInfo metadataDevice = new OfflineMetadataDeviceInfo();
                    metadataDevice.DeviceId = metadataDeviceInfo.MetadataDevice.DeviceId;
                    metadataDevice.Name = metadataDeviceInfo.MetadataDevice.Name;
                    metadataDevice.DeviceIndex = metadataDeviceInfo.MetadataDevice.DeviceIndex;
                    metadataDevice.RecorderId = recorderId;
                    metadataDevice.MetadataDeviceSecurity = new MetadataDeviceSecurityInfo();
                    metadataDevice.MetadataDeviceSecurity.Browse = true;
                    metadataDevice.MetadataDeviceSecurity.ExportDatabase = true;
                    metadataDevice.MetadataDeviceSecurity.GetSequences = true;

                    // Metadata types are copied field by field into new MetadataTypeInfo objects,
                    // one per source entry and in the same order; a device with no types gets an
                    // empty array.
                    metadataDevice.MetadataTypes = new MetadataTypeInfo[metadataDeviceInfo.MetadataDevice.MetadataTypes.Count];
                    for (int j = 0; j < metadataDeviceInfo.MetadataDevice.MetadataTypes.Count; j++)
                    {
                        metadataDevice.MetadataTypes[j] = new MetadataTypeInfo();
                        metadataDevice.MetadataTypes[j].Id = metadataDeviceInfo.MetadataDevice.MetadataTypes[j].Id;
                        metadataDevice.MetadataTypes[j].Name = metadataDeviceInfo.MetadataDevice.MetadataTypes[j].Name;
                        metadataDevice.MetadataTypes[j].DisplayId = metadataDeviceInfo.MetadataDevice.MetadataTypes[j].DisplayId;
                        metadataDevice.MetadataTypes[j].DisplayName = metadataDeviceInfo.MetadataDevice.MetadataTypes[j].DisplayName;
                        metadataDevice.MetadataTypes[j].ValidTime = metadataDeviceInfo.MetadataDevice.MetadataTypes[j].ValidTime;
                    }

                    metadataDevice.SourceId = databaseInfos[metadataDeviceInfo.MetadataDevice.DeviceId].SourceId;

                    metadataDevicesIds.Add(metadataDevice.DeviceId);
                    metadataDeviceInfoCol.Add(metadataDevice);
                }

                systemInformation.MetadataDeviceGroups[0].MetadataDevices = metadataDevicesIds.ToArray();
                systemInformation.Recorders[0].MetadataDevices = metadataDeviceInfoCol.ToArray();
            }
            else
            {
                // No selected metadata devices leaves the configuration with no metadata groups.
                systemInformation.MetadataDeviceGroups = new MetadataDeviceGroupInfo[0];
            }

            //////////////////////////////
            // Setup the camera information
            if (exportedCameras.Count > 0)
            {
                // Camera arrays are sized to the full selection, unlike the other kinds, so every
                // selected camera is written and index i keeps the group's id array and the
                // recorder's camera array aligned one to one.
                systemInformation.CameraGroups[0].Cameras = new Guid[exportedCameras.Count];
                systemInformation.Recorders[0].Cameras = new OfflineCameraInfo[exportedCameras.Count];
                List<DeviceMappingInfo> deviceMappingCol = new List<DeviceMappingInfo>();
                for (int i = 0; i < exportedCameras.Count; i++)
                {
                    ExportCameraInfo cameraInfo = exportedCameras[i];
                    systemInformation.CameraGroups[0].Cameras[i] = cameraInfo.Device.DeviceId;

                    OfflineCameraInfo camera = new OfflineCameraInfo();

                    // Every exported camera is written with BrowsableStream set to false.
                    camera.BrowsableStream = false;


                    // Every exported camera gets browse, sequence and AVI, JPEG and database
                    // export rights plus manual and preset PTZ control; only BookmarkView is
                    // copied from the source camera further down.
                    camera.CameraSecurity = new CameraSecurityInfo();
                    camera.CameraSecurity.Browse = true;
                    camera.CameraSecurity.ExportAvi = true;
                    camera.CameraSecurity.ExportDatabase = true;
                    camera.CameraSecurity.ExportJpeg = true;
                    camera.CameraSecurity.GetSequences = true;
                    camera.CameraSecurity.PtzSecurity = new PtzSecurityInfo();
                    camera.CameraSecurity.PtzSecurity.ManualControl = true;
                    camera.CameraSecurity.PtzSecurity.PresetControl = true;
                    // For PTZ only the enabled flag is carried over; a camera without PTZ
                    // settings, or with PTZ disabled, keeps PtzSettings as the new
                    // OfflineCameraInfo left it.
                    if (cameraInfo.Camera.PtzSettings != null && cameraInfo.Camera.PtzSettings.PtzEnabled)
                    {
                        camera.PtzSettings = new PtzInfo();
                        camera.PtzSettings.PtzEnabled = true;
                    }
                    // Fisheye settings are copied only when enabled; the hemisphere geometry and
                    // the home position are each copied only if present on the source.
                    if (cameraInfo.Camera.IpixSettings != null && cameraInfo.Camera.IpixSettings.IpixEnabled)
                    {
                        camera.IpixSettings = new IpixInfo();
                        camera.IpixSettings.IpixEnabled = cameraInfo.Camera.IpixSettings.IpixEnabled;
                        camera.IpixSettings.CeilingMounted = cameraInfo.Camera.IpixSettings.CeilingMounted;
                        if (cameraInfo.Camera.IpixSettings.Hemisphere != null)
                        {
                            camera.IpixSettings.Hemisphere = new HemisphereInfo();
                            camera.IpixSettings.Hemisphere.CenterX = cameraInfo.Camera.IpixSettings.Hemisphere.CenterX;
                            camera.IpixSettings.Hemisphere.CenterY = cameraInfo.Camera.IpixSettings.Hemisphere.CenterY;
                            camera.IpixSettings.Hemisphere.RadiusX = cameraInfo.Camera.IpixSettings.Hemisphere.RadiusX;
                            camera.IpixSettings.Hemisphere.RadiusY = cameraInfo.Camera.IpixSettings.Hemisphere.RadiusY;
                        }
                        if (cameraInfo.Camera.IpixSettings.Homeposition != null)
                        {
                            camera.IpixSettings.Homeposition = new PositionInfo();
                            camera.IpixSettings.Homeposition.Pan = cameraInfo.Camera.IpixSettings.Homeposition.Pan;
                            camera.IpixSettings.Homeposition.Tilt = cameraInfo.Camera.IpixSettings.Homeposition.Tilt;
                            camera.IpixSettings.Homeposition.Zoom = cameraInfo.Camera.IpixSettings.Homeposition.Zoom;
                        }
                    }
                    // Panoramic lens data is written with string values: the mount enum becomes
                    // lowercase text, and any mount other than wall or ground is written as
                    // ceiling.
                    if (cameraInfo.Camera.PanoramicLensSettings != null && cameraInfo.Camera.PanoramicLensSettings.PanoramicLensEnabled)
                    {
                        camera.PanoramicLensSettings = new PanoramicLensInfo();
                        camera.PanoramicLensSettings.PanoramicLensEnabled = cameraInfo.Camera.PanoramicLensSettings.PanoramicLensEnabled;
                        switch (cameraInfo.Camera.PanoramicLensSettings.CameraMount)
                        {
                            case CameraMountType.Wall:
                                camera.PanoramicLensSettings.CameraMount = "wall";
                                break;
                            case CameraMountType.Ground:
                                camera.PanoramicLensSettings.CameraMount = "ground";
                                break;
                            case CameraMountType.Ceiling:
                                camera.PanoramicLensSettings.CameraMount = "ceiling";
                                break;
                            default:
                                camera.PanoramicLensSettings.CameraMount = "ceiling";
                                break;
                        }
                        // Only the ImmerVision lens type gets a type string and a copied lens
                        // profile; for any other type those fields stay as the new
                        // PanoramicLensInfo left them.
                        if (cameraInfo.Camera.PanoramicLensSettings.PanoramicLensType == PanoramicLensType.ImmerVision)
                        {
                            camera.PanoramicLensSettings.PanoramicLensType = "immervision";
                            camera.PanoramicLensSettings.ImmerVision = new ImmerVisionInfo();
                            camera.PanoramicLensSettings.ImmerVision.LensProfileRpl = cameraInfo.Camera.PanoramicLensSettings.ImmerVision.LensProfileRpl;
                            camera.PanoramicLensSettings.ImmerVision.LensProfileName = cameraInfo.Camera.PanoramicLensSettings.ImmerVision.LensProfileName;
                            camera.PanoramicLensSettings.ImmerVision.LensProfileData = cameraInfo.Camera.PanoramicLensSettings.ImmerVision.LensProfileData;
                            camera.PanoramicLensSettings.ImmerVision.LensProfileFieldOfView = cameraInfo.Camera.PanoramicLensSettings.ImmerVision.LensProfileFieldOfView;
                        }
                    }

                    camera.DeviceId = cameraInfo.Camera.DeviceId;
                    camera.MaxFPS = cameraInfo.Camera.MaxFPS;
                    camera.Name = cameraInfo.Camera.Name;
                    camera.DeviceIndex = cameraInfo.Camera.DeviceIndex;
                    camera.RecorderId = recorderId;
                    // Cameras are not filtered first as the other kinds are, so this indexer
                    // throws KeyNotFoundException when the camera's DeviceId is not a key in
                    // databaseInfos.
                    camera.SourceId = databaseInfos[cameraInfo.Camera.DeviceId].SourceId;
                    camera.CameraSecurity.BookmarkView = cameraInfo.Camera.CameraAccess.BookmarkView;
                    systemInformation.Recorders[0].Cameras[i] = camera;

                    // A related device becomes a mapping, with the camera as DeviceA, only if its
                    // id was kept in the sections above; a related microphone skipped for lacking
                    // a database, or a device of any other type, produces no mapping.
                    foreach (Device relatedDevice in cameraInfo.Camera.RelatedDevices)
                    {
                        Microphone microphone = relatedDevice as Microphone;
                        if (microphone != null && microphoneIds.Contains(microphone.DeviceId))
                        {
                            DeviceMappingInfo deviceMapping = new DeviceMappingInfo();
                            deviceMapping.DeviceA = cameraInfo.Camera.DeviceId;
                            deviceMapping.DeviceB = relatedDevice.DeviceId;
                            deviceMappingCol.Add(deviceMapping);
                        }
                        else
                        {
                            Speaker speaker = relatedDevice as Speaker;
                            if (speaker != null && speakerIds.Contains(speaker.DeviceId))
                            {
                                DeviceMappingInfo deviceMapping = new DeviceMappingInfo();
                                deviceMapping.DeviceA = cameraInfo.Camera.DeviceId;
                                deviceMapping.DeviceB = relatedDevice.DeviceId;
                                deviceMappingCol.Add(deviceMapping);
                            }
                            else
                            {
                                MetadataDevice metadataDevice = relatedDevice as MetadataDevice;
                                if (metadataDevice != null && metadataDevicesIds.Contains(metadataDevice.DeviceId))
                                {
                                    DeviceMappingInfo deviceMapping = new DeviceMappingInfo();
                                    deviceMapping.DeviceA = cameraInfo.Camera.DeviceId;
                                    deviceMapping.DeviceB = relatedDevice.DeviceId;
                                    deviceMappingCol.Add(deviceMapping);
                                }
                            }
                        }
                    }
                }
                // The mappings gathered over all cameras replace the default empty mapping array.
                if (deviceMappingCol != null)
                {
                    systemInformation.DeviceMappings = deviceMappingCol.ToArray();
                }
                else
                {
                    systemInformation.DeviceMappings = null;
                }
            }
            else
            {
                // With no cameras the camera group list is emptied and DeviceMappings keeps its
                // default empty array, so no microphone, speaker or metadata device is linked to a
                // camera.
                systemInformation.CameraGroups = new CameraGroupInfo[0];
            }
            // Serialization and any encryption happen in ConfigurationInfoConverter;
            // encryptionHelperVersion is passed on by reference, so whatever value the converter
            // leaves in it reaches this method's caller.
            ConfigurationInfoConverter.ConvertConfigurationInfoToXml(writer, systemInformation, exportPath, offlineEncryptionHelper, projectEncryptionStrength, ref encryptionHelperVersion);
        }

        /// <summary>
        /// Creates a new array of CameraGroupInfoOffline's initialized with default values
        /// </summary>
        private static CameraGroupInfo[] CreateOfflineCameraGroupInfos()
        {
            // One root camera group with no subgroups, no cameras and a new GUID;
            // ExportSystemInfomation writes its cameras into element 0 of this array.
            CameraGroupInfo cameraGroup = new CameraGroupInfo();
            cameraGroup.CameraGroups = new CameraGroupInfo[0];
            cameraGroup.GroupId = System.Guid.NewGuid();
            cameraGroup.Name = VideoOS.Common.CommandApi.ServerAPIConsts.CamerasConstant;
            cameraGroup.Cameras = new Guid[0];
            return new CameraGroupInfo[] { cameraGroup };
        }

        /// <summary>
        /// Creates a new array of MicrophoneGroupInfoOffline's initialized with default values
        /// </summary>
        private static MicrophoneGroupInfo[] CreateOfflineMicrophoneGroupInfos()
        {
            // Same shape as the camera group: one root microphone group with empty child and
            // device arrays and a fresh GUID.
            MicrophoneGroupInfo microphoneGroup = new MicrophoneGroupInfo();
            microphoneGroup.GroupId = System.Guid.NewGuid();
            microphoneGroup.MicrophoneGroups = new MicrophoneGroupInfo[0];
            microphoneGroup.Name = VideoOS.Common.CommandApi.ServerAPIConsts.MicrophonesConstant;
            microphoneGroup.Microphones = new Guid[0];
            return new MicrophoneGroupInfo[] { microphoneGroup };
        }

        /// <summary>
        /// Creates a new array of SpeakerGroupInfoOffline's initialized with default values
        /// </summary>
        private static SpeakerGroupInfo[] CreateOfflineSpeakerGroupInfos()
        {
            // One root speaker group, built the same way as the other default groups.
            SpeakerGroupInfo speakerGroup = new SpeakerGroupInfo();
            speakerGroup.GroupId = System.Guid.NewGuid();
            speakerGroup.SpeakerGroups = new SpeakerGroupInfo[0];
            speakerGroup.Name = VideoOS.Common.CommandApi.ServerAPIConsts.SpeakersConstant;
            speakerGroup.Speakers = new Guid[0];
            return new SpeakerGroupInfo[] { speakerGroup };
        }


        /// <summary>
        /// Creates a new array of MetadataDeviceGroupInfo's initialized with default values
        /// </summary>
        private static MetadataDeviceGroupInfo[] CreateOfflineMetadataGroupInfos()
        {
            // One root metadata group, built the same way as the other default groups.
            MetadataDeviceGroupInfo metadataDevicesgroup = new MetadataDeviceGroupInfo();
            metadataDevicesgroup.GroupId = System.Guid.NewGuid();
            metadataDevicesgroup.MetadataDeviceGroups = new MetadataDeviceGroupInfo[0];
            metadataDevicesgroup.MetadataDevices = new Guid[0];
            metadataDevicesgroup.Name = VideoOS.Common.CommandApi.ServerAPIConsts.MetadataConstant;
            return new MetadataDeviceGroupInfo[] { metadataDevicesgroup };
        }

        /// <summary>
        /// Adds license information to the info provided
        /// </summary>
        /// <param name="configurationInfo">The configuration information object to add license information to</param>
        internal static void AddLicenseInfo(IConfigurationInfo configurationInfo)
        {
            // Plugins are looked up at call time, so the result depends on what the plugin manager
            // has loaded.
            PluginCollection plugins = PluginManager.GetPluginsOfType(typeof(IPluginExporter), false);

            List<LicenseInfo> licenseInfos = new List<LicenseInfo>();
            foreach (IPluginExporter pluginExporter in plugins)
            {
                // Only exporters flagged IncludeInExport contribute a license entry; the others
                // are ignored.
                if (pluginExporter.IncludeInExport)
                {
                    // The license data is a one-element XML document such as <pluginconfiguration
                    // id="id" plugin="Some.Namespace.TypeName" twowayaudio="True"/>, where plugin
                    // holds the exporter's runtime type name.
                    XmlDocument xmlDoc = new XmlDocument();
                    XmlElement root = xmlDoc.CreateElement("pluginconfiguration");
                    XmlAttribute attr = xmlDoc.CreateAttribute("id");
                    attr.Value = pluginExporter.Id.ToString();
                    root.Attributes.Append(attr);

                    attr = xmlDoc.CreateAttribute("plugin");
                    attr.Value = pluginExporter.GetType().ToString();
                    root.Attributes.Append(attr);

                    // The twowayaudio attribute is added only for the audio extension plugin and
                    // always holds the literal True.
                    if (pluginExporter is AudioExtensionPlugin)
                    {
                        attr = xmlDoc.CreateAttribute("twowayaudio");
                        attr.Value = "True";
                        root.Attributes.Append(attr);
                    }

                    xmlDoc.AppendChild(root);

                    // The same exporter Id string becomes both the license id and the XML id
                    // attribute.
                    licenseInfos.Add(AddLicenseInfo(pluginExporter.Id.ToString(), xmlDoc.OuterXml));
                }
            }
            // Licenses is replaced, not extended: entries already on the object are dropped, and
            // with no qualifying plugins it becomes an empty array.
            configurationInfo.Licenses = licenseInfos.ToArray();
        }

        /// <summary>
        /// Creates a new instance of LicenseInfo
        /// </summary>
        /// <param name="licenseId">The ID of the license to add</param>
        /// <param name="data">The data to include in the license</param>
        private static LicenseInfo AddLicenseInfo(string licenseId, string data)
        {
            LicenseInfo newLicense = new LicenseInfo();
            // Guid.Parse throws FormatException when licenseId is not in a recognised GUID format.
            newLicense.LicenseId = Guid.Parse(licenseId);
            newLicense.Data = data;
            return newLicense;
        }

        /// <summary>
        /// Creates a new instance of ConfigurationInfoOffline and initializes it with the default values
        /// </summary>
        private static IConfigurationInfoOffline CreateOfflineConfigurationInfo()
        {
            // Every collection is given an empty array rather than left null, so consumers can
            // read Length without null checks.
            ConfigurationInfoOffline configurationInfo = new ConfigurationInfoOffline();
            configurationInfo.ServerId = System.Guid.NewGuid();
            configurationInfo.ServerName = Strings.OfflineServerName;
            configurationInfo.ApplicationAccess = new ApplicationSecurityInfo();
            configurationInfo.ApplicationAccess.SmartClientSecurity = new SmartClientSecurityInfo();
            // The offline client is granted both browse and setup access.
            configurationInfo.ApplicationAccess.SmartClientSecurity.SmartClientBrowse = true;
            configurationInfo.ApplicationAccess.SmartClientSecurity.SmartClientSetup = true;
            configurationInfo.OutputGroups = new OutputGroupInfo[0];
            configurationInfo.Recorders = new RecorderInfo[1];
            configurationInfo.Recorders[0] = CreateOfflineRecorder();
            configurationInfo.SystemEventTypes = new SystemEventTypeInfo[0];
            configurationInfo.DeviceMappings = new DeviceMappingInfo[0];
            configurationInfo.EventTypeGroups = new EventTypeGroupInfo[0];
            configurationInfo.EventTypes = new EventTypeInfo[0];
            configurationInfo.InputGroups = new InputGroupInfo[0];
            configurationInfo.Licenses = new LicenseInfo[0];
            configurationInfo.MatrixMonitors = new MatrixMonitorInfo[0];
            configurationInfo.CameraGroups = CreateOfflineCameraGroupInfos();
            configurationInfo.MicrophoneGroups = CreateOfflineMicrophoneGroupInfos();
            configurationInfo.SpeakerGroups = CreateOfflineSpeakerGroupInfos();
            configurationInfo.MetadataDeviceGroups = CreateOfflineMetadataGroupInfos();

            // License entries reflect the plugins loaded at this moment, so configurations built
            // at different times can differ.
            AddLicenseInfo(configurationInfo);
            // Starts with the same single bookmark=true option that ValidateOfflineConfiguration
            // enforces on existing configurations.
            configurationInfo.ServerOptions = new ServerOption[]
            {
                new ServerOption() {Key = "bookmark", Value = "true"}
            };
            // The server time zone id is read from the running application's master server time
            // zone through its TimeZoneManager.
            configurationInfo.ServerTimeZoneId = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.TimeZoneManager.MasterServerTimeZone.Id;
            return configurationInfo;
        }

        /// <summary>
        /// Creates a new instance of RecorderInfoOffline and initializes it with default values
        /// </summary>
        private static RecorderInfo CreateOfflineRecorder()
        {
            // Created as OfflineRecorderInfo so ExportSystemInfomation can cast Recorders[0] and
            // set its OfflineSources.
            RecorderInfo recorderInfo = new OfflineRecorderInfo();
            recorderInfo.RecorderId = System.Guid.NewGuid();
            recorderInfo.HostName = Strings.OfflineRecorderName;
            recorderInfo.Inputs = new InputInfo[0];
            // LastModified is the local time at creation, so each default recorder is stamped with
            // when it was built.
            recorderInfo.LastModified = System.DateTime.Now;
            recorderInfo.Name = Strings.OfflineRecorderName;
            recorderInfo.Outputs = new OutputInfo[0];
            recorderInfo.TimeZoneName = "";
            recorderInfo.WebServerUri = "http://localhost";
            recorderInfo.XmlEncoding = "utf-8";
            // All device lists start empty; ExportSystemInfomation replaces them with the exported
            // devices.
            recorderInfo.Cameras = new CameraInfo[0];
            recorderInfo.Speakers = new SpeakerInfo[0];
            recorderInfo.Microphones = new MicrophoneInfo[0];
            recorderInfo.MetadataDevices = new MetadataDeviceInfo[0];
            return recorderInfo;
        }
    }
}
