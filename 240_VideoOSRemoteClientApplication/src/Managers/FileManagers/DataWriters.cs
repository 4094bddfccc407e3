/*
 * Writes the system-information and export-property sections of an export project to an XmlWriter,
 * through two IDataWriter implementations. ExportDataWriter writes only the devices reached from
 * the exported view items, plus independent metadata devices, and only where a database entry or
 * access flag allows. It gathers per-type device infos keyed by device ID and hands them to
 * OfflineConfigurationUtil in one call. OfflineDataWriter writes the whole server configuration
 * proxy through ConfigurationInfoConverter. Each writer builds its OfflineEncryptionHelper once
 * from the password and salt in its constructor and passes it, with encryptionHelperVersion by
 * ref, to the downstream writer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    /// <summary>
    /// Selective writer: the device set is derived from the exported view items and filtered by the
    /// database map, the include flags and per-device access rights.
    /// </summary>
    class ExportDataWriter : IDataWriter
    {
        /// <summary>
        /// Scanned in order by CreateSystemInformationExport; only camera, embedded-camera and
        /// audio view items contribute devices.
        /// </summary>
        [NotNull]
        private readonly ViewItemBase[] _exportedViewItems;
        /// <summary>
        /// Added only when _includeMetadataDevices is set, filtered only by their ExportDatabase
        /// right, and not matched against _databaseInfos.
        /// </summary>
        [NotNull]
        private readonly MetadataDevice[] _independentMetadataDevices;
        /// <summary>
        /// Keyed by device ID; a camera, a related device or an audio device is exported only when
        /// its ID is a key here, and the map is also passed whole to the downstream export.
        /// </summary>
        [NotNull]
        private readonly Dictionary<Guid, OfflineDatabaseInfo> _databaseInfos;
        private string _dataDirectory;
        [NotNull]
        private readonly Dictionary<Guid, ExportProperties> _exportProperties;
        [NotNull]
        private readonly IControllerManager _controllerManager;
        private bool _includeMicrophones;
        private bool _includeSpeakers;
        private bool _includeMetadataDevices;
        /// <summary>
        /// Built once from the project password and salt, so every write by this instance uses the
        /// same password and salt.
        /// </summary>
        private OfflineEncryptionHelper _offlineEncryptionHelper;
        private string _projectPassword;

        public ExportDataWriter([NotNull]ViewItemBase[] exportedViewItems, MetadataDevice[] independentMetadataDevices, [NotNull]Dictionary<Guid, OfflineDatabaseInfo> databaseInfos, string dataDirectory, [NotNull]Dictionary<Guid, ExportProperties> exportProperties, [NotNull] IControllerManager controllerManager, bool includeMicrophones, bool inlcudeSpeakers, bool includeMetadataDevices, string projectPassword, string saltString)
        {
            ValidationExtensions.NullCheck(exportedViewItems);
            ValidationExtensions.NullCheck(databaseInfos);
            ValidationExtensions.NullCheck(exportProperties);
            ValidationExtensions.NullCheck(controllerManager);
            _exportedViewItems = exportedViewItems;
            _independentMetadataDevices = independentMetadataDevices;
            _databaseInfos = databaseInfos;
            _dataDirectory = dataDirectory;
            _exportProperties = exportProperties;
            _controllerManager = controllerManager;
            _includeMicrophones = includeMicrophones;
            _includeSpeakers = inlcudeSpeakers;
            _includeMetadataDevices = includeMetadataDevices;
            _offlineEncryptionHelper = new OfflineEncryptionHelper(projectPassword, saltString);
            _projectPassword = projectPassword;
        }

        /// <summary>
        /// encryptionHelperVersion is passed by ref all the way down, so any value the export code
        /// assigns is visible to the caller after this returns.
        /// </summary>
        public void WriteSystemInformation(XmlWriter writer, EncryptionStrength projectEncryptionStrength, ref Version encryptionHelperVersion)
        {
            CreateSystemInformationExport(writer, _exportedViewItems, _dataDirectory, _databaseInfos, _includeMicrophones, _includeSpeakers, _includeMetadataDevices, _projectPassword, _offlineEncryptionHelper, projectEncryptionStrength, ref encryptionHelperVersion);
        }


        /// <summary>
        /// Emits one ExportProperty element per non-null dictionary value, in dictionary
        /// enumeration order; null values are skipped, so the element count can be lower than the
        /// entry count. The id attribute is the Guid key's default string form.
        /// </summary>
        public void WriteExportProperties(XmlWriter writer)
        {
            foreach (var key in _exportProperties.Keys)
            {
                if (_exportProperties[key] != null)
                {
                    writer.WriteStartElement("ExportProperty");
                    writer.WriteAttributeString("id", key.ToString());
                    _exportProperties[key].ExportProperty.Serialize(writer);
                    writer.WriteEndElement();
                }
            }
        }


        /// <summary>
        /// Collects cameras, microphones, speakers and metadata devices into dictionaries keyed by
        /// device ID, so a device reached from several view items or cameras is written once.
        /// </summary>
        private void CreateSystemInformationExport(XmlWriter writer, ViewItemBase[] sources, string path, Dictionary<Guid, OfflineDatabaseInfo> databaseInfos, bool includeMicrophones, bool includeSpeakers, bool includeMetadataDevices, string projectPassword, OfflineEncryptionHelper offlineEncryptionHelper, EncryptionStrength projectEncryptionStrength, ref Version encryptionHelperVersion)
        {
            Dictionary<Guid, ExportCameraInfo> cameraInfos = new Dictionary<Guid, ExportCameraInfo>();
            Dictionary<Guid, ExportMicrophoneInfo> microphoneInfos = new Dictionary<Guid, ExportMicrophoneInfo>();
            Dictionary<Guid, ExportSpeakerInfo> speakerInfos = new Dictionary<Guid, ExportSpeakerInfo>();
            Dictionary<Guid, ExportMetadataDeviceInfo> metadataDeviceInfos = new Dictionary<Guid, ExportMetadataDeviceInfo>();

            foreach (var viewItem in sources)
            {
                // Both view-item kinds resolve a Camera from the server configuration; they differ
                // only in which ID property supplies the camera ID.
                if (viewItem is CameraViewItem || viewItem is IEmbeddedCameraViewItem)
                {
                    Camera camera;
                    if (viewItem is CameraViewItem)
                    {
                        CameraViewItem camViewItem = (CameraViewItem)viewItem;
                        camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(camViewItem.CameraId);
                    }
                    else
                    {
                        var ecvi = (IEmbeddedCameraViewItem)viewItem;
                        camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(ecvi.EmbeddedCameraId);
                    }
                    // An ID the server configuration cannot resolve gives a null camera, and that
                    // view item contributes nothing.
                    if (camera != null)
                    {
                        ExportCameraInfo cameraInfo = new ExportCameraInfo(camera);
                        // A camera already collected is skipped with its related devices. A camera
                        // without a database entry is never collected, so its related devices are
                        // re-scanned for every view item that shows it; the indexer writes below
                        // make that repeat harmless.
                        if (!cameraInfos.ContainsKey(cameraInfo.Device.DeviceId))
                        {
                            // Check that the camera databae is available.
                            // Only camera database export is supported and as such the export db must match the camera if there is to be any export.
                            if (databaseInfos.ContainsKey(cameraInfo.Device.DeviceId))
                            {
                                cameraInfos.Add(cameraInfo.Device.DeviceId, cameraInfo);
                            }

                            // Related devices are scanned even when the camera itself had no
                            // database entry. For example, a camera lacking a database whose
                            // microphone has one exports the microphone but not the camera.
                            if (includeMicrophones || includeSpeakers || includeMetadataDevices) //only if necessery
                            {
                                foreach (Device relatedDevice in camera.RelatedDevices)
                                {
                                     // Each related device needs its own database entry; the
                                     // camera's entry does not cover it.
                                     if (databaseInfos.ContainsKey(relatedDevice.DeviceId))
                                     {
                                         Microphone mic = relatedDevice as Microphone;
                                         // A microphone also needs the include flag and Browse
                                         // access; a speaker below needs the same with its own
                                         // access object.
                                         if (mic != null && includeMicrophones && mic.MicrophoneAccess.Browse)
                                         {
                                             ExportMicrophoneInfo micInfo = new ExportMicrophoneInfo(mic);
                                             // Indexer assignment rather than Add, so the same
                                             // microphone related to two cameras overwrites
                                             // instead of throwing.
                                             microphoneInfos[micInfo.Device.DeviceId] = micInfo;
                                         }
                                         Speaker speaker = relatedDevice as Speaker;
                                         if (speaker != null && includeSpeakers && speaker.SpeakerAccess.Browse)
                                         {
                                             ExportSpeakerInfo speakerInfo = new ExportSpeakerInfo(speaker);
                                             speakerInfos[speakerInfo.Device.DeviceId] = speakerInfo;
                                         }
                                         MetadataDevice metadataDevice = relatedDevice as MetadataDevice;
                                         // Metadata devices are gated on the ExportDatabase
                                         // security right rather than Browse.
                                         if (metadataDevice != null && includeMetadataDevices && metadataDevice.MetadataDeviceSecurity.ExportDatabase)
                                         {
                                             ExportMetadataDeviceInfo metadataDeviceInfo = new ExportMetadataDeviceInfo(metadataDevice);
                                             metadataDeviceInfos[metadataDeviceInfo.Device.DeviceId] = metadataDeviceInfo;
                                         }
                                     }
                                }
                            }
                        }
                    }
                }
                else if (viewItem is AudioViewItem)
                {
                    // An audio view item resolves a generic Device by ID; it counts only when the
                    // server configuration knows it and it has a database entry.
                    AudioViewItem audioViewItem = (AudioViewItem)viewItem;
                    Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(audioViewItem.DeviceId);
                    // Check that the microphone or speaker database is available.
                    // Only microphone or speaker databases export is supported and as such the export db must match the audio device if there is to be any export.
                    if (device != null && databaseInfos.ContainsKey(device.DeviceId))
                    {
                        // The speaker test comes first, so the microphone branch runs only for
                        // devices that are not speakers. This path checks only the include flags,
                        // with no access check.
                        Speaker speaker = device as Speaker;
                        if (speaker != null && _includeSpeakers)
                        {
                            ExportSpeakerInfo speakerInfo = new ExportSpeakerInfo(speaker);
                            speakerInfos[speakerInfo.Device.DeviceId] = speakerInfo;
                        }
                        else
                        {
                            Microphone mic = device as Microphone;
                            if (mic != null && _includeMicrophones)
                            {
                                ExportMicrophoneInfo micInfo = new ExportMicrophoneInfo(mic);
                                microphoneInfos[micInfo.Device.DeviceId] = micInfo;
                            }
                        }
                    }
                }
            }

            // Independent metadata devices go into the same ID-keyed dictionary, so one also
            // reached as a camera's related device is stored once.
            if (includeMetadataDevices)
            {
                foreach (var metadataDevice in _independentMetadataDevices)
                {
                    if (metadataDevice.MetadataDeviceSecurity.ExportDatabase)
                    {
                        ExportMetadataDeviceInfo metadataDeviceInfo = new ExportMetadataDeviceInfo(metadataDevice);
                        metadataDeviceInfos[metadataDeviceInfo.Device.DeviceId] = metadataDeviceInfo;
                    }
                }
            }

            // Plain lists copied from the dictionary values; their order follows dictionary
            // enumeration, not view-item order.
            List<ExportCameraInfo> cameraInfoList = new List<ExportCameraInfo>(cameraInfos.Values);
            List<ExportMicrophoneInfo> microphoneInfoList = new List<ExportMicrophoneInfo>(microphoneInfos.Values);
            List<ExportSpeakerInfo> speakerInfoList = new List<ExportSpeakerInfo>(speakerInfos.Values);
            List<ExportMetadataDeviceInfo> metadataDeviceInfoList = new List<ExportMetadataDeviceInfo>(metadataDeviceInfos.Values);

            // The single call that writes the XML; everything above only chooses which device
            // infos to pass.
            OfflineConfigurationUtil.ExportSystemInfomation(writer, cameraInfoList, microphoneInfoList, speakerInfoList, metadataDeviceInfoList, databaseInfos, path, projectPassword, offlineEncryptionHelper, projectEncryptionStrength, ref encryptionHelperVersion);
        }
    }

    /// <summary>
    /// Unfiltered writer: it writes the entire server configuration rather than a device subset
    /// derived from view items.
    /// </summary>
    class OfflineDataWriter : IDataWriter
    {
        /// <summary>
        /// Captured once in the constructor, so a ServerConfiguration object that the controller
        /// manager later swaps in is not seen by this writer.
        /// </summary>
        private IServerConfiguration _serverConfig;
        private string _dataDirectory;
        private readonly Dictionary<Guid, ExportProperties> _exportProperties;

        private OfflineEncryptionHelper _offlineEncryptionHelper;

        public OfflineDataWriter([NotNull] IControllerManager controllerManager, string dataDirectory, [NotNull]Dictionary<Guid, ExportProperties> exportProperties, string projectPassword, string saltString)
        {
            ValidationExtensions.NullCheck(controllerManager);
            ValidationExtensions.NullCheck(exportProperties);
            _serverConfig = controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
            _dataDirectory = dataDirectory;
            _exportProperties = exportProperties;
            _offlineEncryptionHelper = new OfflineEncryptionHelper(projectPassword, saltString);
        }

        public void WriteSystemInformation(XmlWriter writer, EncryptionStrength projectEncryptionStrength, ref Version encryptionHelperVersion)
        {
            // The explicit cast throws InvalidCastException when RawProxy does not implement
            // IConfigurationInfoOffline.
            ConfigurationInfoConverter.ConvertConfigurationInfoToXml(writer, (IConfigurationInfoOffline)_serverConfig.RawProxy, _dataDirectory, _offlineEncryptionHelper, projectEncryptionStrength, ref encryptionHelperVersion);
        }
        /// <summary>
        /// Same output rule as ExportDataWriter: one ExportProperty element per non-null value,
        /// keyed by the Guid string.
        /// </summary>
        public void WriteExportProperties(XmlWriter writer)
        {
            foreach (var key in _exportProperties.Keys)
            {
                if (_exportProperties[key] != null)
                {
                    writer.WriteStartElement("ExportProperty");
                    writer.WriteAttributeString("id", key.ToString());
                    _exportProperties[key].ExportProperty.Serialize(writer);
                    writer.WriteEndElement();
                }
            }
        }
    }
}
