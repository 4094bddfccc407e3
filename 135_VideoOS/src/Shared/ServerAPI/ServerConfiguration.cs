using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Represents all configuration information for a Versjon 6 server
    /// </summary>
    public sealed class ServerConfiguration : IServerConfiguration, IDisposable
    {
        private IServerInfo _masterServerInfo;

        [NotNull] private readonly Dictionary<Guid, IServerInfo> _serverInfos = new Dictionary<Guid, IServerInfo>();
        [NotNull] private readonly Dictionary<Guid, ServerOptions> _serverOptions = new Dictionary<Guid, ServerOptions>();


        /// <summary>
        /// Direct access to the raw data (version 6 type)
        /// Should only be used to add not supported fields to requests (as PUT) or to support obsolete properties that have been moved
        /// </summary>
        public VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo RawProxy
        {
            get
            {
                if (_masterServerInfo != null)
                    return _masterServerInfo.ConfigurationInfo;
                return null;
            }
        }

        /// <summary>
        /// The (master) ServerInfo object is unique for each connection established against a ManagementServer
        /// A ManagementServer can not be used as failover server for another ManagementServer as it will not have compatible configurations
        /// </summary>
        public IServerInfo MasterServerInfo
        {
            get { return _masterServerInfo; }
        }

        /// <summary>
        /// The (slave) ServerInfo object is unique for each ServerId found in the configurations.
        /// If not found in ServerConfiguration the ServerInfoSerializer will be used to get the IServerInfo object.
        /// </summary>
        public IServerInfo GetServerInfo(Guid serverId)
        {
            if (_serverInfos.TryGetValue(serverId, out var serverInfo))
                return serverInfo;
            return null;
        }

        /// <summary>
        /// The product and company name per server, corresponding to the ServerId of the ServerInfo objects above
        /// </summary>
        public ServerProductInfo ServerProductInfo
        {
            get
            {
                if (_masterServerInfo != null)
                    return _masterServerInfo.ServerProductInfo;
                return null;
            }
        }

        /// <summary>
        /// The application rights granted to a User logged into a master ManagementServer
        /// </summary>
        public ApplicationSecurity MasterServerApplicationAccess
        {
            get
            {
                if (_masterServerInfo == null || _masterServerInfo.ConfigurationInfo == null)
                {
                    var applicationSecurityInfo = _masterServerInfo.ConfigurationHelper.CreateApplicationSecurityInfo();
                    applicationSecurityInfo.SmartClientSecurity = _masterServerInfo.ConfigurationHelper.CreateSmartClientSecurityInfo();
                    return new ApplicationSecurity(this,  applicationSecurityInfo);
                }
                else
                    return new ApplicationSecurity(this,  _masterServerInfo.ConfigurationInfo.ApplicationAccess);
            }
        }

        /// <summary>
        /// The application rights granted to a User logged into one particular ManagementServer. Only for the master logged into ManagementServer and its slaves (failovers), there will be a application security object, otherwise null
        /// </summary>
        public ApplicationSecurity GetApplicationAccess(Guid serverId)
        {
            if (_serverInfos.TryGetValue(serverId, out var serverInfo) && serverInfo.HasConfiguration)
                return new ApplicationSecurity(this, serverInfo.ConfigurationInfo.ApplicationAccess);
            return null;
        }

        /// <summary>
        /// The interval for checking for failover for the master Management Server.
        /// </summary>
        [Obsolete("This property is no longer maintained and will return the master FailoverCheckInterval. Use instead the FailoverCheckIntervals property")]
        public int FailoverCheckInterval
        {
            get { return _masterServerInfo.ConfigurationInfo.FailoverCheckInterval; }
        }

        /// <summary>
        /// The intervals for checking for failover for sub or slave Management Servers.
        /// </summary>
        public Dictionary<Guid, TimeSpan> FailoverCheckIntervals
        {
            get
            {
                Dictionary<Guid, TimeSpan> result = new Dictionary<Guid, TimeSpan>();
                foreach (IServerInfo serverInfo in _serverInfos.Values)
                {
                    if (serverInfo.HasConfiguration)
                    {
                        TimeSpan ts = new TimeSpan(0, 0, 0, 0, serverInfo.ConfigurationInfo.FailoverCheckInterval);
                        result.Add(serverInfo.Id, ts);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Name of the master Management Server, for slave (failover) Management Servers another property is used: GetServerName(serverId)
        /// </summary>
        public string MasterServerName
        {
            get
            {
                if (_masterServerInfo != null)
                    return _masterServerInfo.Name;
                return string.Empty;
            }
        }

        /// <summary>
        /// ServerId of the master Management Server
        /// </summary>
        public Guid MasterServerId
        {
            get
            {
                if (_masterServerInfo != null)
                    return _masterServerInfo.Id;
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Get server options for the master Management Server
        /// </summary>
        /// <returns></returns>
        public ServerOptions GetMasterServerOptions()
        {
            if (_serverOptions != null && _serverOptions.TryGetValue(MasterServerId, out var serverOptions))
                return serverOptions;

            return new ServerOptions(null);
        }

        /// <summary>
        /// Name of the Management Server with the corresponding serverId, for the master Management Server another property is used: MasterServerName
        /// </summary>
        public string GetServerName(Guid serverId)
        {
            if (_serverInfos.TryGetValue(serverId, out var serverInfo))
                return serverInfo.Name;
            return "";
        }

        /// <summary>
        /// Get server options for the Management Server with server id: serverId
        /// </summary>
        /// <returns></returns>
        public ServerOptions GetServerOptions(Guid serverId)
        {
            if (_serverOptions != null && _serverOptions.TryGetValue(serverId, out var serverOptiosn))
                return serverOptiosn;

            return new ServerOptions(null);
        }

        /// <summary>
        /// Is true if there is (at least) one camera on the system with support for retrieving egde recordings
        /// </summary>
        public bool HasRetrieveEdgeRecordingsDevices { get; private set; }

        /// <summary>
        /// Is true if any of the hardware configurations have 'Interconnected' property set to true
        /// </summary>
        public bool HasInterconnectedHardware { get; private set; }

        /// <summary>
        /// Is True if there is any defined device of type Output
        /// </summary>
        public bool HasOutputs { get; private set; }

        /// <summary>
        /// Is True if there is any defined device of type Event
        /// </summary>
        public bool HasEvents { get; private set; }

        /// <summary>
        /// Collection of all recorders defined in the complete system, no matter which server they are attached to
        /// </summary>
        public ReadOnlyCollection<Recorder> Recorders
        {
            get
            {
                if(_recorderList == null)
                    return new ReadOnlyCollection<Recorder>(new List<Recorder>());
                    
                return new ReadOnlyCollection<Recorder>(_recorderList);
            }
        }

        /// <summary>
        /// Collection of all cameras defined in the complete system, no matter which server they are attached to
        /// </summary>
        public ReadOnlyCollection<Camera> AllCameras => new ReadOnlyCollection<Camera>(_cameraList);

        /// <summary>
        /// Collection of all outputs defined in the complete system, no matter which server they are attached to
        /// </summary>
        public ReadOnlyCollection<Output> AllOutputs => new ReadOnlyCollection<Output>(_outputList);

        /// <summary>
        /// Collection of all inputs defined in the complete system, no matter which server they are attached to
        /// </summary>
        public ReadOnlyCollection<Input> AllInputs => new ReadOnlyCollection<Input>(_inputList);

        /// <summary>
        /// Collection of all microphones defined in the complete system, no matter which server they are attached to
        /// </summary>
        public ReadOnlyCollection<Microphone> AllMicrophones => new ReadOnlyCollection<Microphone>(_microphoneList);

        /// <summary>
        /// Collection of all speakers defined in the complete system, no matter which server they are attached to
        /// </summary>
        public ReadOnlyCollection<Speaker> AllSpeakers => new ReadOnlyCollection<Speaker>(_speakerList);

        /// <summary>
        /// Collection of all device mappings defined in the complete system, no matter which server they are attached to
        /// </summary>
        public ReadOnlyCollection<DeviceMapping> AllDeviceMappings => new ReadOnlyCollection<DeviceMapping>(_mappingList);

        /// <summary>
        /// Collection of all matrix monitors assigned with each recorder, if the matrix client has been using those, these are not maintained using versions later than 5.5
        /// </summary>
        public ReadOnlyCollection<MatrixMonitor> AllMatrixMonitors => new ReadOnlyCollection<MatrixMonitor>(_matrixMonitorList);

        /// <summary>
        /// Collection of all metadata defined in the complete system, no matter which server they are attached to
        /// </summary>
        public ReadOnlyCollection<MetadataDevice> AllMetadataDevices => new ReadOnlyCollection<MetadataDevice>(_metadataList);


        /// <summary>
        /// Collection of all off-line video sources (exported video on disk) that can be accessed via 'Active Directory Integrated' file access, defined in the complete system, no matter which server they are attached to
        /// </summary>
        public ReadOnlyCollection<OfflineSourceInfo> AllOfflineSources
        {
            get
            {
                List<OfflineSourceInfo> offlineSourceInfos = new List<OfflineSourceInfo>();
                foreach (Recorder recorder in Recorders)
                {
                    if (recorder.RawRecorder is OfflineRecorderInfo offlineRecorder && offlineRecorder.OfflineSources != null)
                    {
                        offlineSourceInfos.AddRange(offlineRecorder.OfflineSources);
                    }
                }

                return new ReadOnlyCollection<OfflineSourceInfo>(offlineSourceInfos);
            }
        }

        /// <summary>
        /// Collection of all event type groups defined in the complete system, no matter which server they are attached to, only/first hierarchy is returned
        /// </summary>
        public ReadOnlyCollection<EventTypeGroup> EventTypeGroups
        {
            get
            {
                var groups = new List<EventTypeGroup>();
                foreach (var guid in _rootServers)
                {
                    if (_eventTypeGroupsByServer.ContainsKey(guid))
                        groups.AddRange(_eventTypeGroupsByServer[guid]);
                }

                return new ReadOnlyCollection<EventTypeGroup>(groups);
            }
        }

        /// <summary>
        /// Collection of all camera groups defined in the complete system, no matter which server they are attached to, only/first hierarchy is returned
        /// </summary>
        public ReadOnlyCollection<CameraGroup> CameraGroups
        {
            get
            {
                var groups = new List<CameraGroup>();
                foreach (var guid in _rootServers)
                {
                    if (_cameraGroupsByServer.ContainsKey(guid))
                        groups.AddRange(_cameraGroupsByServer[guid]);
                }

                return new ReadOnlyCollection<CameraGroup>(groups);
            }
        }

        /// <summary>
        /// Collection of all input groups defined in the complete system, no matter which server they are attached to, only/first hierarchy is returned
        /// </summary>
        public ReadOnlyCollection<InputGroup> InputGroups
        {
            get
            {
                var groups = new List<InputGroup>();
                foreach (var guid in _rootServers)
                {
                    if (_inputGroupsByServer.ContainsKey(guid))
                        groups.AddRange(_inputGroupsByServer[guid]);
                }

                return new ReadOnlyCollection<InputGroup>(groups);
            }
        }


        /// <summary>
        /// Collection of all out groups defined in the complete system, no matter which server they are attached to, only/first hierarchy is returned
        /// </summary>
        public ReadOnlyCollection<OutputGroup> OutputGroups
        {
            get
            {
                var groups = new List<OutputGroup>();
                foreach (var guid in _rootServers)
                {
                    if (_outputGroupsByServer.ContainsKey(guid))
                        groups.AddRange(_outputGroupsByServer[guid]);
                }

                return new ReadOnlyCollection<OutputGroup>(groups);
            }
        }

        /// <summary>
        /// Collection of all speaker groups defined in the complete system, no matter which server they are attached to, only/first hierarchy is returned
        /// </summary>
        public ReadOnlyCollection<SpeakerGroup> SpeakerGroups
        {
            get
            {
                var groups = new List<SpeakerGroup>();
                foreach (var guid in _rootServers)
                {
                    if (_speakerGroupsByServer.ContainsKey(guid))
                        groups.AddRange(_speakerGroupsByServer[guid]);
                }

                return new ReadOnlyCollection<SpeakerGroup>(groups);
            }
        }

        /// <summary>
        /// Collection of all microphone groups defined in the complete system, no matter which server they are attached to, only/first hierarchy is returned
        /// </summary>
        public ReadOnlyCollection<MicrophoneGroup> MicrophoneGroups
        {
            get
            {
                var groups = new List<MicrophoneGroup>();
                foreach (var guid in _rootServers)
                {
                    if (_microphoneGroupsByServer.ContainsKey(guid))
                        groups.AddRange(_microphoneGroupsByServer[guid]);
                }

                return new ReadOnlyCollection<MicrophoneGroup>(groups);
            }
        }

        /// <summary>
        /// Collection of all metadata device groups defined in the complete system, no matter to which server they are attached, only/first hierarchy is returned
        /// </summary>
        public ReadOnlyCollection<MetadataDeviceGroup> MetadataDeviceGroups
        {
            get
            {
                var groups = new List<MetadataDeviceGroup>();
                foreach (var guid in _rootServers)
                {
                    if (_metadataGroupsByServer.ContainsKey(guid))
                        groups.AddRange(_metadataGroupsByServer[guid]);
                }

                return new ReadOnlyCollection<MetadataDeviceGroup>(groups);
            }
        }

        /// <summary>
        /// Collection of all license defined for the complete system, host exchange information about type of system name, product template identifiers, coarse license type etc
        /// </summary>
        public ReadOnlyCollection<License> Licenses
        {
            get
            {
                var list = new List<License>();
                list.AddRange(_licenseList.Values);
                return new ReadOnlyCollection<License>(list);
            }
        }

        /// <summary>
        /// Get a specific recorder information, will return null if not found
        /// </summary>
        /// <param name="recorderId">recorder Id</param>
        /// <returns>The recorder information for the specific recorder Id</returns>
        public Recorder GetRecorder(Guid recorderId)
        {
            if (_recorderList.Contains(recorderId))
                return _recorderList[recorderId];
            return null;
        }

        /// <summary>
        /// Gets all recorders for a specific ManagementServer sub-system
        /// </summary>
        /// <param name="serverId">Identifies the ManagementServer sub-system to get all recorders which belongs there</param>
        /// <returns>List of all recorders</returns>
        public List<Recorder> GetRecorders(Guid serverId)
        {
            if (_recordersByServer.TryGetValue(serverId, out var recorders))
                return recorders;
            return null;
        }

        /// <summary>
        /// Get a specific license information, will return null if not found
        /// </summary>
        /// <param name="licenseId">license Id</param>
        /// <returns>The license information for a specific license Id</returns>
        public License GetLicense(Guid licenseId)
        {
            if (_licenseList.TryGetValue(licenseId, out var license))
                return license;
            return null;
        }

        /// <summary>
        /// Get a specific event type information, will return null if not found
        /// </summary>
        /// <param name="eventTypeId">eventType Id</param>
        /// <returns>The event type information for the specific event type Id</returns>
        public EventType GetEventType(Guid eventTypeId)
        {
            if (_eventTypes.TryGetValue(eventTypeId, out var eventType))
                return eventType;
            return null;
        }

        /// <summary>
        /// The alert type groups of the (master) server's configuration, read from the configuration
        /// proxy, which holds them; empty when it has none.
        /// </summary>
        public ReadOnlyCollection<AlertTypeGroup> AlertTypeGroups
        {
            get
            {
                var list = new List<AlertTypeGroup>();
                if (RawProxy is VideoOS.Common.Proxy.Server.WCF.ConfigurationInfo proxy && proxy.AlertTypeGroups != null)
                {
                    foreach (var info in proxy.AlertTypeGroups)
                        list.Add(new AlertTypeGroup(this, info));
                }
                return new ReadOnlyCollection<AlertTypeGroup>(list);
            }
        }

        /// <summary>
        /// Get a specific alert type of the (master) server's configuration, will return null if not found
        /// </summary>
        /// <param name="alertTypeId">alertType Id</param>
        public AlertType GetAlertType(Guid alertTypeId)
        {
            if (RawProxy is VideoOS.Common.Proxy.Server.WCF.ConfigurationInfo proxy && proxy.AlertTypes != null)
            {
                foreach (var info in proxy.AlertTypes)
                {
                    if (info.AlertTypeId == alertTypeId)
                        return new AlertType(this, info);
                }
            }
            return null;
        }

        /// <summary>
        /// Get a bookmarks settings information for a specific ManagementServer sub-system
        /// </summary>
        /// <param name="serverId">Identifies the ManagementServer sub-system to get the settings for</param>
        /// <returns>The settings asked for, will return null if server sub-system does not exists</returns>
        public BookmarkSetting GetBookmarkSetting(Guid serverId)
        {
            if (_bookmarkSetting.TryGetValue(serverId, out var bookmarkSetting))
                return bookmarkSetting;
            return null;
        }

        /// <summary>
        /// Get retention settings information for a specific ManagementServer sub-system
        /// </summary>
        /// <param name="serverId">Identifies the ManagementServer sub-system to get the retention settings for</param>
        /// <returns>The retention settings asked for, will return null if server sub-system does not exists</returns>
        public RetentionSetting GetRetentionSetting(Guid serverId)
        {
            if (_retentionSetting.TryGetValue(serverId, out var retentionSetting))
                return retentionSetting;
            return null;
        }

        /// <summary>
        /// Finds the device in the collections of devices and returns the device with the specific device Id
        /// </summary>
        /// <param name="deviceId">device Id</param>
        /// <param name="deviceType">type of device</param>
        /// <returns>The Device object corresponding to the device id, null if not found</returns>
        private Device GetDevice(Guid deviceId, out DeviceTypes deviceType)
        {
            if (_cameraList.Contains(deviceId))
            {
                deviceType = DeviceTypes.Camera;
                return _cameraList[deviceId];
            }

            if (_inputList.Contains(deviceId))
            {
                deviceType = DeviceTypes.Input;
                return _inputList[deviceId];
            }

            if (_outputList.Contains(deviceId))
            {
                deviceType = DeviceTypes.Output;
                return _outputList[deviceId];
            }

            if (_microphoneList.Contains(deviceId))
            {
                deviceType = DeviceTypes.Microphone;
                return _microphoneList[deviceId];
            }

            if (_speakerList.Contains(deviceId))
            {
                deviceType = DeviceTypes.Speaker;
                return _speakerList[deviceId];
            }

            if (_metadataList.Contains(deviceId))
            {
                deviceType = DeviceTypes.MetadataDevice;
                return _metadataList[deviceId];
            }

            deviceType = DeviceTypes.Unknown;
            return null;
        }

        /// <summary>
        /// Gets all related devices for a device (reverse side)
        /// </summary>
        /// <param name="relatedDeviceId"></param>
        /// <returns></returns>
        public List<Device> GetRelatedReverse(Guid relatedDeviceId)
        {
            List<Device> list = new List<Device>();

            foreach (Camera camera in _cameraList)
            {
                if (camera.RelatedDevices != null)
                {
                    foreach (Device device in camera.RelatedDevices)
                    {
                        if (device.DeviceId == relatedDeviceId)
                        {
                            list.Add(camera);
                            break;
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Get a specific device information for one device Id
        /// </summary>
        /// <param name="deviceId">device Id</param>
        /// <returns>The corresponding device</returns>
        public Device GetDevice(Guid deviceId)
        {
            return GetDevice(deviceId, out var deviceType);
        }

        /// <summary>
        /// Get a camera from the camera name
        /// </summary>
        /// <param name="cameraName">The camera name for the camera</param>
        /// <returns>A camera corresponding to a specific camera name, null if not found</returns>
        public Camera GetCamera(string cameraName)
        {
            if (!string.IsNullOrWhiteSpace(cameraName))
            {
                if (_cameraListByName.TryGetValue(cameraName, out var camera))
                    return camera;
            }

            return null;
        }

        /// <summary>
        /// Get a specific camera from the camera device id
        /// </summary>
        /// <param name="cameraId">device Id for the camera</param>
        /// <returns>A camera corresponding to a specific camera id, null if not found</returns>
        public Camera GetCamera(Guid cameraId)
        {
            if (_cameraList.Contains(cameraId))
                return _cameraList[cameraId];

            return null;
        }

        /// <summary>
        /// Get all cameras for one recorder, the function will return null if the recorder Id is unknown
        /// </summary>
        /// <returns>A collection of cameras, one for each camera attached to the recorder</returns>
        public ReadOnlyCollection<Camera> GetCameras(Guid recorderId)
        {
            var cameras = GetCamerasInternal(recorderId);
            return new ReadOnlyCollection<Camera>(cameras);
        }

        public ReadOnlyCollection<Camera> GetCameras(Guid recorderId, Comparison<Camera> comparison)
        {
            var cameras = GetCamerasInternal(recorderId);
            cameras.Sort(comparison);
            return new ReadOnlyCollection<Camera>(cameras);
        }

        public ReadOnlyCollection<Camera> GetCameras(Guid recorderId, IComparer<Camera> comparer)
        {
            var cameras = GetCamerasInternal(recorderId);
            cameras.Sort(comparer);
            return new ReadOnlyCollection<Camera>(cameras);
        }

        private List<Camera> GetCamerasInternal(Guid recorderId)
        {
            if (!_cameraListByRecorder.TryGetValue(recorderId, out var cameras))
                cameras = new List<Camera>();
            return cameras;
        }

        /// <summary>
        /// Get a specific input information from the specific input Id
        /// </summary>
        /// <param name="inputId">input Id</param>
        /// <returns>The input corresponding to a specific input Id, null if not found</returns>
        public Input GetInput(Guid inputId)
        {
            if (_inputList.Contains(inputId))
                return _inputList[inputId];

            return null;
        }

        /// <summary>
        /// Get all inputs for one recording server, the function will return null if the recording server Id is unknown
        /// </summary>
        /// <returns>A collection of input, one for each input connected to the recording server</returns>
        public ReadOnlyCollection<Input> GetInputs(Guid recorderId)
        {
            var inputs = GetInputsInternal(recorderId);
            return new ReadOnlyCollection<Input>(inputs);
        }

        public ReadOnlyCollection<Input> GetInputs(Guid recorderId, Comparison<Input> comparison)
        {
            var inputs = GetInputsInternal(recorderId);
            inputs.Sort(comparison);
            return new ReadOnlyCollection<Input>(inputs);
        }

        public ReadOnlyCollection<Input> GetInputs(Guid recorderId, IComparer<Input> comparer)
        {
            var inputs = GetInputsInternal(recorderId);
            inputs.Sort(comparer);
            return new ReadOnlyCollection<Input>(inputs);
        }

        private List<Input> GetInputsInternal(Guid recorderId)
        {
            if (!_inputListByRecorder.TryGetValue(recorderId, out var inputs))
                inputs = new List<Input>();
            return inputs;
        }


        /// <summary>
        /// Get a specific output information from the specific output Id
        /// </summary>
        /// <param name="outputId">output Id</param>
        /// <returns>The Output corresponding to a specific output Id, null if not found</returns>
        public Output GetOutput(Guid outputId)
        {
            if (_outputList.Contains(outputId))
                return _outputList[outputId];

            return null;
        }

        /// <summary>
        /// Get all outputs for one recording server, the function will return null if the recording server Id is unknown
        /// </summary>
        /// <returns>A collection of Output, one for each Output connected to the recording server</returns>
        public ReadOnlyCollection<Output> GetOutputs(Guid recorderId)
        {
            var outputs = GetOutputsInternal(recorderId);
            return new ReadOnlyCollection<Output>(outputs);
        }

        public ReadOnlyCollection<Output> GetOutputs(Guid recorderId, Comparison<Output> comparison)
        {
            var outputs = GetOutputsInternal(recorderId);
            outputs.Sort(comparison);
            return new ReadOnlyCollection<Output>(outputs);
        }

        public ReadOnlyCollection<Output> GetOutputs(Guid recorderId, IComparer<Output> comparer)
        {
            var outputs = GetOutputsInternal(recorderId);
            outputs.Sort(comparer);
            return new ReadOnlyCollection<Output>(outputs);
        }

        private List<Output> GetOutputsInternal(Guid recorderId)
        {
            if (!_outputListByRecorder.TryGetValue(recorderId, out var outputs))
                outputs = new List<Output>();
            return outputs;
        }

        /// <summary>
        /// Get a specific microphone information from a specific microphone Id
        /// </summary>
        /// <param name="microphoneId">microphone Id</param>
        /// <returns>The microphone corresponding to a specific microphone Id, null if not found</returns>
        public Microphone GetMicrophone(Guid microphoneId)
        {
            if (_microphoneList.Contains(microphoneId))
                return _microphoneList[microphoneId];

            return null;
        }

        /// <summary>
        /// Get all microphones for one recording server, the function will return null if the recording server Id is unknown
        /// </summary>
        /// <returns>A collection of microphone, one for each microphone connected to the recording server</returns>
        public ReadOnlyCollection<Microphone> GetMicrophones(Guid recorderId)
        {
            var microphones = GetMicrophonesInternal(recorderId);
            return new ReadOnlyCollection<Microphone>(microphones);
        }

        public ReadOnlyCollection<Microphone> GetMicrophones(Guid recorderId, Comparison<Microphone> comparison)
        {
            var microphones = GetMicrophonesInternal(recorderId);
            microphones.Sort(comparison);
            return new ReadOnlyCollection<Microphone>(microphones);
        }

        public ReadOnlyCollection<Microphone> GetMicrophones(Guid recorderId, IComparer<Microphone> comparer)
        {
            var microphones = GetMicrophonesInternal(recorderId);
            microphones.Sort(comparer);
            return new ReadOnlyCollection<Microphone>(microphones);
        }

        private List<Microphone> GetMicrophonesInternal(Guid recorderId)
        {
            if (!_microphoneListByRecorder.TryGetValue(recorderId, out var microphones))
                microphones = new List<Microphone>();
            return microphones;
        }

        /// <summary>
        /// Get a specific speaker information from a specific speaker Id
        /// </summary>
        /// <param name="speakerId">speaker Id</param>
        /// <returns>The speaker corresponding to a specific microphone Id, null if not found</returns>
        public Speaker GetSpeaker(Guid speakerId)
        {
            if (_speakerList.Contains(speakerId))
                return _speakerList[speakerId];

            return null;
        }

        /// <summary>
        /// Get all speakers for one recording server, the function will return null if the recording server Id is unknown
        /// </summary>
        /// <returns>A collection of speaker, one for each speaker connected to the recording server</returns>
        public ReadOnlyCollection<Speaker> GetSpeakers(Guid recorderId)
        {
            var speakers = GetSpeakersInternal(recorderId);

            return new ReadOnlyCollection<Speaker>(speakers);
        }

        public ReadOnlyCollection<Speaker> GetSpeakers(Guid recorderId, Comparison<Speaker> comparison)
        {
            var speakers = GetSpeakersInternal(recorderId);
            speakers.Sort(comparison);
            return new ReadOnlyCollection<Speaker>(speakers);
        }

        public ReadOnlyCollection<Speaker> GetSpeakers(Guid recorderId, IComparer<Speaker> comparer)
        {
            var speakers = GetSpeakersInternal(recorderId);
            speakers.Sort(comparer);
            return new ReadOnlyCollection<Speaker>(speakers);
        }

        private List<Speaker> GetSpeakersInternal(Guid recorderId)
        {
            if (!_speakerListByRecorder.TryGetValue(recorderId, out var speakers))
                speakers = new List<Speaker>();
            return speakers;
        }

        /// <summary>
        /// Get a specific camera group information from a specific serverId and groupId, will return null if not found
        /// </summary>
        /// <param name="serverId">server Id</param>
        /// <param name="groupId">group Id</param>
        /// <returns>The CameraGroup corresponding to a specific serverId awna group Id</returns>
        public CameraGroup GetCameraGroup(Guid serverId, Guid groupId)
        {
            if (_cameraGroupsByServer.TryGetValue(serverId, out var groups))
            {
                return GetCameraGroup(groupId, groups);
            }

            return null;
        }

        private CameraGroup GetCameraGroup(Guid groupId, IList<CameraGroup> groups)
        {
            foreach (var group in groups)
            {
                if (group.GroupId.Equals(groupId))
                    return group;
                var groupFound = GetCameraGroup(groupId, group.CameraGroups);
                if (groupFound != null)
                    return groupFound;
            }

            return null;
        }

        /// <summary>
        /// Gets all camera groups for one serverId
        /// </summary>
        /// <returns>A collection of all camera groups for the serverId</returns>
        public List<CameraGroup> GetCameraGroups(Guid serverId)
        {
            List<CameraGroup> groups = new List<CameraGroup>();
            List<CameraGroup> resultGroups = new List<CameraGroup>();
            if (_cameraGroupsByServer.TryGetValue(serverId, out groups))
            {
                foreach (CameraGroup group in groups)
                {
                    if (group.CameraGroups != null)
                        resultGroups.AddRange(group.CameraGroups);
                }
            }
            return resultGroups;
        }
        /// <summary>
        /// Gets all camera groups for one serverId, including the root camera group
        /// </summary>
        /// <returns>A collection of all camera groups for the serverId</returns>
        public List<CameraGroup> GetAllCameraGroups(Guid serverId)
        {
            if (_cameraGroupsByServer.TryGetValue(serverId, out var groups))
                return groups;
            return new List<CameraGroup>();
        }

        /// <summary>
        /// Get a specific input group information from a specific serverId and groupId, will return null if not found
        /// </summary>
        /// <param name="serverId">server Id</param>
        /// <param name="groupId">group Id</param>
        /// <returns>The InputGroup corresponding to a specific serverId awna group Id</returns>
        public InputGroup GetInputGroup(Guid serverId, Guid groupId)
        {
            if (_inputGroupsByServer.TryGetValue(serverId, out var groups))
            {
                return GetInputGroup(groupId, groups);
            }
            return null;
        }

        private InputGroup GetInputGroup(Guid groupId, IList<InputGroup> groups)
        {
            foreach (var group in groups)
            {
                if (group.GroupId.Equals(groupId))
                    return group;
                var groupFound = GetInputGroup(groupId, group.InputGroups);
                if (groupFound != null)
                    return groupFound;
            }
            return null;
        }

        /// <summary>
        /// Gets all output groups for one serverId
        /// </summary>
        /// <returns>A collection of all output groups for the serverId</returns>
        public List<OutputGroup> GetOutputGroups(Guid serverId)
        {
            List<OutputGroup> groups = new List<OutputGroup>();
            List<OutputGroup> resultGroups = new List<OutputGroup>();
            if (_outputGroupsByServer.TryGetValue(serverId, out groups))
            {
                foreach (OutputGroup group in groups)
                {
                    if (group.OutputGroups != null)
                        resultGroups.AddRange(group.OutputGroups);
                }
            }
            return resultGroups;
        }

        /// <summary>
        /// Get a specific output group information from a specific serverId and groupId, will return null if not found
        /// </summary>
        /// <param name="serverId">server Id</param>
        /// <param name="groupId">group Id</param>
        /// <returns>The OutputGroup corresponding to a specific serverId awna group Id</returns>
        public OutputGroup GetOutputGroup(Guid serverId, Guid groupId)
        {
            if (_outputGroupsByServer.TryGetValue(serverId, out var groups))
            {
                return GetOutputGroup(groupId, groups);
            }
            return null;
        }

        private OutputGroup GetOutputGroup(Guid groupId, IList<OutputGroup> groups)
        {
            foreach (var group in groups)
            {
                if (group.GroupId.Equals(groupId))
                    return group;
                var groupFound = GetOutputGroup(groupId, group.OutputGroups);
                if (groupFound != null)
                    return groupFound;
            }
            return null;
        }

        /// <summary>
        /// Gets all event type groups for one serverId, does not include the root event type group
        /// </summary>
        /// <returns>A collection of all event type groups for the serverId</returns>
        public List<EventTypeGroup> GetEventTypeGroups(Guid serverId)
        {
            List<EventTypeGroup> groups = new List<EventTypeGroup>();
            List<EventTypeGroup> resultGroups = new List<EventTypeGroup>();
            if (_eventTypeGroupsByServer.TryGetValue(serverId, out groups))
            {
                foreach (EventTypeGroup group in groups)
                {
                    if (group.EventTypeGroups != null)
                        resultGroups.AddRange(group.EventTypeGroups);
                }
            }
            return resultGroups;
        }

        /// <summary>
        /// Gets all microphone groups for one serverId
        /// </summary>
        /// <returns>A collection of all microphone groups for the serverId</returns>
        public List<MicrophoneGroup> GetMicrophoneGroups(Guid serverId)
        {
            List<MicrophoneGroup> groups = new List<MicrophoneGroup>();
            List<MicrophoneGroup> resultGroups = new List<MicrophoneGroup>();
            if (_microphoneGroupsByServer.TryGetValue(serverId, out groups))
            {
                foreach (MicrophoneGroup group in groups)
                {
                    if (group.MicrophoneGroups != null)
                        resultGroups.AddRange(group.MicrophoneGroups);
                }
            }
            return resultGroups;
        }

        /// <summary>
        /// Get a specific microphone group information from a specific serverId and groupId, will return null if not found
        /// </summary>
        /// <param name="serverId">server Id</param>
        /// <param name="groupId">group Id</param>
        /// <returns>The MicrophoneGroup corresponding to a specific serverId awna group Id</returns>
        public MicrophoneGroup GetMicrophoneGroup(Guid serverId, Guid groupId)
        {
            if (_microphoneGroupsByServer.TryGetValue(serverId, out var groups))
            {
                return GetMicrophoneGroup(groupId, groups);
            }
            return null;
        }

        private MicrophoneGroup GetMicrophoneGroup(Guid groupId, IList<MicrophoneGroup> groups)
        {
            foreach (var group in groups)
            {
                if (group.GroupId.Equals(groupId))
                    return group;
                var groupFound = GetMicrophoneGroup(groupId, group.MicrophoneGroups);
                if (groupFound != null)
                    return groupFound;
            }
            return null;
        }

        /// <summary>
        /// Gets all speaker groups for one serverId
        /// </summary>
        /// <returns>A collection of all speaker groups for the serverId</returns>
        public List<SpeakerGroup> GetSpeakerGroups(Guid serverId)
        {
            List<SpeakerGroup> groups = new List<SpeakerGroup>();
            List<SpeakerGroup> resultGroups = new List<SpeakerGroup>();
            if (_speakerGroupsByServer.TryGetValue(serverId, out groups))
            {
                foreach (SpeakerGroup group in groups)
                {
                    if (group.SpeakerGroups != null)
                        resultGroups.AddRange(group.SpeakerGroups);
                }
            }
            return resultGroups;
        }

        /// <summary>
        /// Get a specific speaker group information from a specific serverId and groupId, will return null if not found
        /// </summary>
        /// <param name="serverId">server Id</param>
        /// <param name="groupId">group Id</param>
        /// <returns>The SpeakerGroup corresponding to a specific serverId awna group Id</returns>
        public SpeakerGroup GetSpeakerGroup(Guid serverId, Guid groupId)
        {
            if (_speakerGroupsByServer.TryGetValue(serverId, out var groups))
            {
                return GetSpeakerGroup(groupId, groups);
            }
            return null;
        }

        private SpeakerGroup GetSpeakerGroup(Guid groupId, IList<SpeakerGroup> groups)
        {
            foreach (var group in groups)
            {
                if (group.GroupId.Equals(groupId))
                    return group;
                var groupFound = GetSpeakerGroup(groupId, group.SpeakerGroups);
                if (groupFound != null)
                    return groupFound;
            }
            return null;
        }


        /// <summary>
        /// Gets all metadata device groups for one serverId
        /// </summary>
        /// <returns>A collection of all metadata device groups for the serverId</returns>
        public List<MetadataDeviceGroup> GetMetadataDeviceGroups(Guid serverId)
        {
            List<MetadataDeviceGroup> groups = new List<MetadataDeviceGroup>();
            List<MetadataDeviceGroup> resultGroups = new List<MetadataDeviceGroup>();
            if (_metadataGroupsByServer.TryGetValue(serverId, out groups))
            {
                foreach (MetadataDeviceGroup group in groups)
                {
                    if (group.MetadataDeviceGroups != null)
                        resultGroups.AddRange(group.MetadataDeviceGroups);
                }
            }
            return resultGroups;
        }

        /// <summary>
        /// Get a specific metadata device group information from a specific serverId and groupId, will return null if not found
        /// </summary>
        /// <param name="serverId">server Id</param>
        /// <param name="groupId">group Id</param>
        /// <returns>The MetadataDeviceGroup corresponding to a specific serverId awna group Id</returns>
        public MetadataDeviceGroup GetMetadataDeviceGroup(Guid serverId, Guid groupId)
        {
            if (_metadataGroupsByServer.TryGetValue(serverId, out var groups))
            {
                return GetMetadataDeviceGroup(groupId, groups);
            }
            return null;
        }

        private MetadataDeviceGroup GetMetadataDeviceGroup(Guid groupId, IList<MetadataDeviceGroup> groups)
        {
            foreach (var group in groups)
            {
                if (group.GroupId.Equals(groupId))
                    return group;
                var groupFound = GetMetadataDeviceGroup(groupId, group.MetadataDeviceGroups);
                if (groupFound != null)
                    return groupFound;
            }
            return null;
        }

                /// <summary>
        /// Gets all service registrations for a serve
        /// </summary>
        /// <returns>A collection of all serivce registrations for a server specific by the server id</returns>
        public ReadOnlyCollection<ServiceRegistration> GetServiceRegistrations(Guid serverId)
        {
            if (_serverInfos.TryGetValue(serverId, out IServerInfo serverInfo))
            {
                var serviceRegistrations = serverInfo.ServiceRegistrations;
                if (serviceRegistrations != null)
                {
                    IList<ServiceRegistration> registrations = serviceRegistrations.GetServiceRegistrations();
                    return new ReadOnlyCollection<ServiceRegistration>(registrations);
                }
            }
            return new ReadOnlyCollection<ServiceRegistration>(new List<ServiceRegistration>());
        }
        /// <summary>
        /// Get all service registrations for one serverid of one type, the function will return null if the server is not known.
        /// </summary>
        /// <returns>A collection of service registrations for a server with server id, and of one specific service type registration id.</returns>
        public ReadOnlyCollection<ServiceRegistration> GetServiceRegistrations(Guid serverId, Guid serviceType)
        {
            if (_serverInfos.TryGetValue(serverId, out IServerInfo serverInfo))
            {
                var serviceRegistrations = serverInfo.ServiceRegistrations;
                if (serviceRegistrations != null)
                {
                    IList<ServiceRegistration> registrations = serviceRegistrations.GetServiceRegistrations(serviceType);
                    return new ReadOnlyCollection<ServiceRegistration>(registrations);
                }
            }
            return new ReadOnlyCollection<ServiceRegistration>(new List<ServiceRegistration>());
        }

        /// <summary>
        /// Gets specific off-line source info (exported video on disk), will return null if source does not exists
        /// </summary>
        /// <param name="sourceId">Source id identifying the off-line video source</param>
        /// <returns>The information about the exported video, if not found will return null</returns>
        public OfflineSourceInfo GetOfflineSource(Guid sourceId)
        {
            foreach (OfflineSourceInfo offlineSourceInfo in AllOfflineSources)
            {
                if (offlineSourceInfo.SourceId.Equals(sourceId))
                    return offlineSourceInfo;
            }
            return null;
        }

        /// <summary>
        /// Get a specific hardware information from a specific hardware Id
        /// </summary>
        /// <param name="hardwareId">hardware Id</param>
        /// <returns>The Hardware corresponding to a specific hardware Id, null if not found</returns>
        public Hardware GetHardware(Guid hardwareId)
        {
            if (_hardwareList.Contains(hardwareId))
                return _hardwareList[hardwareId];

            return null;
        }

        /// <summary>
        /// Get all hardware for one recorder, the function will return null if the recorder Id is unknown
        /// </summary>
        /// <returns>A collection of hardware, one for each hardware attached</returns>
        public ReadOnlyCollection<Hardware> GetHardwareFromRecorder(Guid recorderId)
        {
            var hardware = GetHardwareFromRecorderInternal(recorderId);
            return new ReadOnlyCollection<Hardware>(hardware);
        }

        public ReadOnlyCollection<Hardware> GetHardwareFromRecorder(Guid recorderId, Comparison<Hardware> comparison)
        {
            var hardware = GetHardwareFromRecorderInternal(recorderId);
            hardware.Sort(comparison);
            return new ReadOnlyCollection<Hardware>(hardware);
        }

        public ReadOnlyCollection<Hardware> GetHardwareFromRecorder(Guid recorderId, IComparer<Hardware> comparer)
        {
            var hardware = GetHardwareFromRecorderInternal(recorderId);
            hardware.Sort(comparer);
            return new ReadOnlyCollection<Hardware>(hardware);
        }

        List<Hardware> GetHardwareFromRecorderInternal(Guid recorderId)
        {
            if (!_hardwareListByRecorder.TryGetValue(recorderId, out var hardware))
                hardware = new List<Hardware>();
            return hardware;
        }

        /// <summary>
        /// Gets the specific metadata device information from a specific metadata device id
        /// </summary>
        /// <param name="metadataId">metadata device id</param>
        /// <returns>The metadata device corresponding to a specific metadata device id, null if it no metadata device with an id of metadataId</returns>
        public MetadataDevice GetMetadataDevice(Guid metadataId)
        {
            if (_metadataList.Contains(metadataId))
                return _metadataList[metadataId];
            return null;
        }

        /// <summary>
        /// Gets all metadata devices for one recorder, the function will return null if the recorder Id is unknown
        /// </summary>
        /// <param name="recorderId">recorder id</param>
        /// <returns>a collection of metadata devices, one for each metadata devices attache to the recorder</returns>
        public ReadOnlyCollection<MetadataDevice> GetMetadataDeviceFromRecorder(Guid recorderId)
        {
            var metadataDevice = GetMetadataDeviceFromRecorderInternal(recorderId);
            return new ReadOnlyCollection<MetadataDevice>(metadataDevice);
        }

        public ReadOnlyCollection<MetadataDevice> GetMetadataDeviceFromRecorder(Guid recorderId, Comparison<MetadataDevice> comparison)
        {
            var metadataDevice = GetMetadataDeviceFromRecorderInternal(recorderId);
            metadataDevice.Sort(comparison);
            return new ReadOnlyCollection<MetadataDevice>(metadataDevice);
        }

        public ReadOnlyCollection<MetadataDevice> GetMetadataDeviceFromRecorder(Guid recorderId, IComparer<MetadataDevice> comparer)
        {
            var metadataDevice = GetMetadataDeviceFromRecorderInternal(recorderId);
            metadataDevice.Sort(comparer);
            return new ReadOnlyCollection<MetadataDevice>(metadataDevice);
        }

        private List<MetadataDevice> GetMetadataDeviceFromRecorderInternal(Guid recorderId)
        {
            if (!_metadataListByRecorder.TryGetValue(recorderId, out var metadataDevices))
                metadataDevices = new List<MetadataDevice>();
            return metadataDevices;
        }

        enum DeviceTypes
        {
            Unknown,
            Camera,
            Input,
            Output,
            Microphone,
            Speaker,
            MetadataDevice
        }

        private CameraCollection _cameraList = new CameraCollection();
        private InputCollection _inputList = new InputCollection();
        private OutputCollection _outputList = new OutputCollection();
        private MicrophoneCollection _microphoneList = new MicrophoneCollection();
        private SpeakerCollection _speakerList = new SpeakerCollection();
        private MetadataCollection _metadataList = new MetadataCollection();
        private HardwareCollection _hardwareList = new HardwareCollection();
        private RecorderCollection _recorderList = new RecorderCollection();
        private List<DeviceMapping> _mappingList = new List<DeviceMapping>();
        private List<MatrixMonitor> _matrixMonitorList = new List<MatrixMonitor>();

        private Dictionary<Guid, List<CameraGroup>> _cameraGroupsByServer = new Dictionary<Guid, List<CameraGroup>>();
        private Dictionary<Guid, List<InputGroup>> _inputGroupsByServer = new Dictionary<Guid, List<InputGroup>>();
        private Dictionary<Guid, List<OutputGroup>> _outputGroupsByServer = new Dictionary<Guid, List<OutputGroup>>();
        private Dictionary<Guid, List<Recorder>> _recordersByServer = new Dictionary<Guid, List<Recorder>>();
        private Dictionary<Guid, List<EventTypeGroup>> _eventTypeGroupsByServer = new Dictionary<Guid, List<EventTypeGroup>>();
        private Dictionary<Guid, List<MicrophoneGroup>> _microphoneGroupsByServer = new Dictionary<Guid, List<MicrophoneGroup>>();
        private Dictionary<Guid, List<SpeakerGroup>> _speakerGroupsByServer = new Dictionary<Guid, List<SpeakerGroup>>();

        [NotNull]
        private readonly Dictionary<Guid, List<MetadataDeviceGroup>> _metadataGroupsByServer = new Dictionary<Guid, List<MetadataDeviceGroup>>();
        private Dictionary<Guid, EventType> _eventTypes = new Dictionary<Guid, EventType>();
        private Dictionary<Guid, BookmarkSetting> _bookmarkSetting = new Dictionary<Guid, BookmarkSetting>();
        private Dictionary<Guid, RetentionSetting> _retentionSetting = new Dictionary<Guid, RetentionSetting>();
        private Dictionary<Guid, License> _licenseList = new Dictionary<Guid, License>();
        private Dictionary<string, Camera> _cameraListByName = new Dictionary<string, Camera>();
        private Dictionary<Guid, List<Camera>> _cameraListByRecorder = new Dictionary<Guid, List<Camera>>();
        private Dictionary<Guid, List<Input>> _inputListByRecorder = new Dictionary<Guid, List<Input>>();
        private Dictionary<Guid, List<Output>> _outputListByRecorder = new Dictionary<Guid, List<Output>>();
        private Dictionary<Guid, List<Microphone>> _microphoneListByRecorder = new Dictionary<Guid, List<Microphone>>();
        private Dictionary<Guid, List<Speaker>> _speakerListByRecorder = new Dictionary<Guid, List<Speaker>>();
        private Dictionary<Guid, List<MetadataDevice>> _metadataListByRecorder = new Dictionary<Guid, List<MetadataDevice>>();
        private Dictionary<Guid, List<Hardware>> _hardwareListByRecorder = new Dictionary<Guid, List<Hardware>>();
        private List<Guid> _rootServers = new List<Guid>();

        /// <summary>
        /// Create configuration object based on basic ServerInfo from above, typically a Matrix Client or Active Module (Play)
        /// </summary>
        public ServerConfiguration(IServerInfo serverInfo)
        {
            if (serverInfo == null)
                throw new ArgumentNullException("ServerInfo cannot be null");
            _masterServerInfo = serverInfo;
            if (!_rootServers.Contains(serverInfo.Id))
                _rootServers.Add(serverInfo.Id);
            AddConfiguration(serverInfo, false);
            AddMasterConfiguration(serverInfo);
        }

        /// <summary>
        /// Add configuration information for each server in the configurations
        /// </summary>
        /// <param name="serverInfo">types of server</param>
        public void AddConfiguration(IServerInfo serverInfo)
        {
            AddConfiguration(serverInfo, true);
            if (serverInfo.Id == _masterServerInfo.Id)
                AddMasterConfiguration(serverInfo);
        }

        private void RemoveConfigurationInternal(IServerInfo serverInfo)
        {
            if (serverInfo != null)
            {
                Guid serverId = serverInfo.Id;
                _serverInfos.Remove(serverId);

                if (serverInfo.ConfigurationInfo != null)
                {
                    _serverOptions.Remove(serverId);

                    #region Remove mappings

                    if (serverInfo.ConfigurationInfo.DeviceMappings != null)
                    {
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo dm in serverInfo.ConfigurationInfo.DeviceMappings)
                        {
                            foreach (DeviceMapping dm2 in _mappingList)
                            {
                                if (dm2.DeviceMappingInfo == dm)
                                {
                                    _mappingList.Remove(dm2);
                                    break;
                                }
                            }
                        }
                    }

                    #endregion

                    if (serverInfo.ConfigurationInfo.EventTypeGroups != null)
                        _eventTypeGroupsByServer.Remove(serverId);

                    if (serverInfo.ConfigurationInfo.CameraGroups != null)
                        _cameraGroupsByServer.Remove(serverId);

                    if (serverInfo.ConfigurationInfo.InputGroups != null)
                        _inputGroupsByServer.Remove(serverId);

                    if (serverInfo.ConfigurationInfo.OutputGroups != null)
                        _outputGroupsByServer.Remove(serverId);

                    if (serverInfo.ConfigurationInfo.MicrophoneGroups != null)
                        _microphoneGroupsByServer.Remove(serverId);

                    if (serverInfo.ConfigurationInfo.SpeakerGroups != null)
                        _speakerGroupsByServer.Remove(serverId);

                    if (serverInfo.ConfigurationInfo.MetadataDeviceGroups != null)
                        _metadataGroupsByServer.Remove(serverId);

                    if (serverInfo.ConfigurationInfo.EventTypes != null)
                    {
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeInfo et in serverInfo.ConfigurationInfo.EventTypes)
                        {
                            _eventTypes.Remove(et.EventTypeId);
                        }
                    }

                    if (serverInfo.ConfigurationInfo.BookmarkSettings != null)
                        _bookmarkSetting.Remove(serverId);

                    if (serverInfo.ConfigurationInfo.RetentionSettings != null)
                        _retentionSetting.Remove(serverId);

                    if (serverInfo.ConfigurationInfo.Recorders != null)
                    {
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo in serverInfo.ConfigurationInfo.Recorders)
                        {
                            Recorder tempRecorder = new Recorder(this, recorderInfo);
                            tempRecorder.ServerId = serverId;
                            _recorderList.Remove(tempRecorder);

                            Guid recorderId = recorderInfo.RecorderId;

                            _cameraListByRecorder.Remove(recorderId);
                            _inputListByRecorder.Remove(recorderId);
                            _outputListByRecorder.Remove(recorderId);
                            _microphoneListByRecorder.Remove(recorderId);
                            _speakerListByRecorder.Remove(recorderId);
                            _metadataListByRecorder.Remove(recorderId);
                            if (_hardwareListByRecorder.TryGetValue(recorderId, out var hardwareByRecorder))
                            {
                                foreach (Hardware hardware in hardwareByRecorder)
                                    _hardwareList.Remove(hardware.HardwareId);
                            }
                            _hardwareListByRecorder.Remove(recorderId);

                            if (recorderInfo.Cameras != null)
                            {
                                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo cameraInfo in recorderInfo.Cameras)
                                {
                                    _cameraList.Remove(cameraInfo.DeviceId);
                                    _cameraListByName.Remove(cameraInfo.Name);
                                }
                            }

                            if (recorderInfo.Inputs != null)
                            {
                                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputInfo inputInfo in recorderInfo.Inputs)
                                    _inputList.Remove(inputInfo.DeviceId);
                            }

                            if (recorderInfo.Outputs != null)
                            {
                                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputInfo outputInfo in recorderInfo.Outputs)
                                    _outputList.Remove(outputInfo.DeviceId);
                            }

                            if (recorderInfo.Microphones != null)
                            {
                                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo microphoneInfo in recorderInfo.Microphones)
                                    _microphoneList.Remove(microphoneInfo.DeviceId);
                            }

                            if (recorderInfo.Speakers != null)
                            {
                                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo speakerInfo in recorderInfo.Speakers)
                                    _speakerList.Remove(speakerInfo.DeviceId);
                            }

                            if (recorderInfo.MetadataDevices != null)
                            {
                                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo metadataInfo in recorderInfo.MetadataDevices)
                                    _metadataList.Remove(metadataInfo.DeviceId);
                            }
                        }
                        _recordersByServer.Remove(serverId);
                    }

                    serverInfo.ConfigurationInfo = null;
                }
            }
        }

        /// <summary>
        /// Remove configuration related to this ManagementServer sub-system and all the sub-systems (and their sub-systems) connected to it.
        /// </summary>
        public void RemoveConfiguration(IServerInfo serverInfo)
        {
            if (serverInfo == _masterServerInfo)
                throw new NotSupportedException("You cannot remove the master configuration!");
            RemoveConfigurationInternal(serverInfo);
        }

        /// <summary>
        /// Add a device mapping information for a specific ManagementServer sub-system
        /// </summary>
        /// <param name="mappingInfo">The object containing all the data needed for the mapping information</param>
        /// <param name="serverId">Identifies the ManagementServer sub-system to add the device mapping to</param>
        public void AddMapping(VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo mappingInfo, Guid serverId)
        {
            if (!_serverInfos.ContainsKey(serverId) || _serverInfos[serverId].ConfigurationInfo == null || _serverInfos[serverId].ConfigurationInfo.DeviceMappings == null)
                throw new ArgumentException("Server id not found in the configuration");
            if (GetDevice(mappingInfo.DeviceA) != null && GetDevice(mappingInfo.DeviceB) != null)
            {
                DeviceMapping dm = new DeviceMapping(this, mappingInfo);
                dm.ServerId = serverId;
                _mappingList.Add(dm);

                VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo[] deviceMappings = _serverInfos[serverId].ConfigurationInfo.DeviceMappings;
                _serverInfos[serverId].ConfigurationInfo.DeviceMappings = _serverInfos[serverId].ConfigurationHelper.CreateDeviceMappingInfoArray(deviceMappings.Length + 1);
                for (int i = 0; i < deviceMappings.Length; i++)
                {
                    _serverInfos[serverId].ConfigurationInfo.DeviceMappings[i] = deviceMappings[i];
                }

                _serverInfos[serverId].ConfigurationInfo.DeviceMappings[_serverInfos[serverId].ConfigurationInfo.DeviceMappings.Length - 1] = mappingInfo;
            }
        }

        /// <summary>
        /// Remove a device mapping from all device mappings defined
        /// </summary>
        /// <param name="deviceId">device Id which all mappings will be removed for</param>
        public void RemoveDeviceMapping(Guid deviceId)
        {
            List<DeviceMapping> removeCollection = new List<DeviceMapping>();
            foreach (DeviceMapping dm in _mappingList)
            {
                if (dm.DeviceA.DeviceId == deviceId || dm.DeviceB.DeviceId == deviceId)
                    removeCollection.Add(dm);
            }

            foreach (DeviceMapping mapping in removeCollection)
            {
                _mappingList.Remove(mapping);
                RemoveDeviceMappingInfo(mapping.DeviceMappingInfo, mapping.ServerId);
            }
        }

        /// <summary>
        /// Remove a device mapping from all device mappings defined
        /// </summary>
        /// <param name="deviceMappingInfo"></param>
        /// <param name="serverId"></param>
        private void RemoveDeviceMappingInfo(VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo deviceMappingInfo, Guid serverId)
        {
            if (_serverInfos[serverId] != null && _serverInfos[serverId].ConfigurationInfo != null &&
                _serverInfos[serverId].ConfigurationInfo.DeviceMappings != null && _serverInfos[serverId].ConfigurationInfo.DeviceMappings.Length > 0)
            {
                var currentMappings = _serverInfos[serverId].ConfigurationInfo.DeviceMappings;
                _serverInfos[serverId].ConfigurationInfo.DeviceMappings = _serverInfos[serverId].ConfigurationHelper.CreateDeviceMappingInfoArray(currentMappings.Length - 1);
                int i = 0;
                for (int j = 0; j < currentMappings.Length && i < _serverInfos[serverId].ConfigurationInfo.DeviceMappings.Length; j++)
                {
                    if (currentMappings[j] != deviceMappingInfo)
                        _serverInfos[serverId].ConfigurationInfo.DeviceMappings[i++] = currentMappings[j];
                }
            }
        }

        private void RemoveDeviceFromCameraGroups(Camera camera, IList<CameraGroup> cameraGroups)
        {
            if (camera != null && cameraGroups != null)
            {
                foreach (CameraGroup group in cameraGroups)
                {
                    if (group.Cameras.Contains(camera))
                    {
                        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo groupInfo = (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo)group.GroupInfo;
                        Guid[] cameras = groupInfo.Cameras;
                        groupInfo.Cameras = new Guid[cameras.Length - 1];
                        for (int i = 0, j = 0; i < cameras.Length && j < cameras.Length - 1; i++)
                        {
                            if (cameras[i] != camera.DeviceId)
                            {
                                groupInfo.Cameras[j] = cameras[i];
                                j++;
                            }
                        }
                    }
                    RemoveDeviceFromCameraGroups(camera, group.CameraGroups);
                }
            }
        }

        private void RemoveDeviceFromMicrophoneGroups(Microphone device, IList<MicrophoneGroup> microphoneGroups)
        {
            if (device != null && microphoneGroups != null)
            {
                foreach (MicrophoneGroup group in microphoneGroups)
                {
                    if (group.Microphones.Contains(device))
                    {
                        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo groupInfo = (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo)group.GroupInfo;
                        Guid[] microphones = groupInfo.Microphones;
                        groupInfo.Microphones = new Guid[microphones.Length - 1];
                        for (int i = 0, j = 0; i < microphones.Length && j < microphones.Length - 1; i++)
                        {
                            if (microphones[i] != device.DeviceId)
                            {
                                groupInfo.Microphones[j] = microphones[i];
                                j++;
                            }
                        }
                    }
                    RemoveDeviceFromMicrophoneGroups(device, group.MicrophoneGroups);
                }
            }
        }

        private void RemoveDeviceFromSpeakerGroups(Speaker device, IList<SpeakerGroup> speakerGroups)
        {
            if (device != null && speakerGroups != null)
            {
                foreach (SpeakerGroup group in speakerGroups)
                {
                    if (group.Speakers.Contains(device))
                    {
                        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo groupInfo = (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo)group.GroupInfo;
                        Guid[] speakers = groupInfo.Speakers;
                        groupInfo.Speakers = new Guid[speakers.Length - 1];
                        for (int i = 0, j = 0; i < speakers.Length && j < speakers.Length - 1; i++)
                        {
                            if (speakers[i] != device.DeviceId)
                            {
                                groupInfo.Speakers[j] = speakers[i];
                                j++;
                            }
                        }
                    }
                    RemoveDeviceFromSpeakerGroups(device, group.SpeakerGroups);
                }
            }
        }

        /// <summary>
        /// Remove a device from configurations and device mappings (and groups if device of type Camera, Speaker or Microphone)
        /// It does NOT removed-off-line sources (recordings) by that device, as one device might have recordings from more than one device
        /// </summary>
        /// <param name="deviceId">Identify the device to remove</param>
        public void RemoveDevice(Guid deviceId)
        {
            DeviceTypes deviceType;
            Device device = GetDevice(deviceId, out deviceType);
            if (device != null)
            {
                switch (deviceType)
                {
                    case DeviceTypes.Camera:
                        if (_cameraGroupsByServer.ContainsKey(device.ServerId))
                        {
                            RemoveDeviceFromCameraGroups(device as Camera, _cameraGroupsByServer[device.ServerId]);
                        }
                        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo[] recorders = _serverInfos[device.ServerId].ConfigurationInfo.Recorders;
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recInfo in recorders)
                        {
                            if (recInfo.RecorderId.Equals(device.Recorder.RecorderId))
                            {
                                recInfo.RemoveCamera(deviceId);

                                RemoveSource(device, recInfo);
                                break;
                            }
                        }
                        RemoveDeviceMapping(device.DeviceId);
                        _cameraList.Remove(deviceId);
                        _cameraListByName.Remove(device.Name);
                        _cameraListByRecorder[device.Recorder.RecorderId].Remove(device as Camera);
                        break;

                    case DeviceTypes.Microphone:
                        if (_microphoneGroupsByServer.ContainsKey(device.ServerId))
                        {
                            RemoveDeviceFromMicrophoneGroups(device as Microphone, _microphoneGroupsByServer[device.ServerId]);
                        }
                        recorders = _serverInfos[device.ServerId].ConfigurationInfo.Recorders;
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recInfo in recorders)
                        {
                            if (recInfo.RecorderId.Equals(device.Recorder.RecorderId))
                            {
                                recInfo.RemoveMicrophone(deviceId);

                                RemoveSource(device, recInfo);
                                break;
                            }
                        }
                        RemoveDeviceMapping(device.DeviceId);
                        _microphoneList.Remove(deviceId);
                        _microphoneListByRecorder[device.Recorder.RecorderId].Remove(device as Microphone);
                        break;

                    case DeviceTypes.Speaker:
                        if (_speakerGroupsByServer.ContainsKey(device.ServerId))
                        {
                            RemoveDeviceFromSpeakerGroups(device as Speaker, _speakerGroupsByServer[device.ServerId]);
                        }
                        recorders = _serverInfos[device.ServerId].ConfigurationInfo.Recorders;
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recInfo in recorders)
                        {
                            if (recInfo.RecorderId.Equals(device.Recorder.RecorderId))
                            {
                                recInfo.RemoveSpeaker(deviceId);

                                RemoveSource(device, recInfo);
                                break;
                            }
                        }
                        RemoveDeviceMapping(device.DeviceId);
                        _speakerList.Remove(deviceId);
                        _speakerListByRecorder[device.Recorder.RecorderId].Remove(device as Speaker);
                        break;

                    case DeviceTypes.Unknown:
                    case DeviceTypes.Output:
                    case DeviceTypes.Input:
                    case DeviceTypes.MetadataDevice:
                        throw new NotSupportedException();
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Checks if an exports video source is being used
        /// </summary>
        /// <param name="sourceId">The source id</param>
        public bool IsSourceInUse(Guid sourceId)
        {
            foreach (var recorder in _recorderList)
            {
                if (recorder.RawRecorder is OfflineRecorderInfo info1)
                {
                    if (info1.Cameras != null)
                    foreach (var camera in info1.Cameras)
                    {
                        if (camera is OfflineCameraInfo camerainfo)
                        {
                            var cameraSoureId = camerainfo.SourceId;
                            if (cameraSoureId.Equals(sourceId))
                                return true;
                        }
                    }

                    if (info1.Microphones != null)
                    foreach (var microphone in info1.Microphones)
                    {
                        if (microphone is OfflineMicrophoneInfo micInfo)
                        {
                            var microphoneSourceId = micInfo.SourceId;
                            if (microphoneSourceId.Equals(sourceId))
                                return true;
                        }
                    }

                    if (info1.Speakers != null)
                    foreach (var speaker in info1.Speakers)
                    {
                        if (speaker is OfflineSpeakerInfo spkInfo)
                        {
                            var speakerSourceId = spkInfo.SourceId;
                            if (speakerSourceId.Equals(sourceId))
                                return true;
                        }
                    }

                    if (info1.MetadataDevices != null)
                    foreach (var metadata in info1.MetadataDevices)
                    {
                        if (metadata is OfflineMetadataDeviceInfo metaInfo)
                        {
                            var metadataSourceId = metaInfo.SourceId;
                            if (metadataSourceId.Equals(sourceId))
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes an exports video source, if it is not used
        /// </summary>
        /// <param name="device">The device that contains a source to removed</param>
        /// <param name="recorderInfo">The information about the recorder were the device is connected to</param>
        private void RemoveSource(Device device, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo)
        {
            IOfflineDevice offlineDevice = device as IOfflineDevice;
            VideoOS.Common.Proxy.Server.WCF.OfflineRecorderInfo offlineRecInfo = recorderInfo as VideoOS.Common.Proxy.Server.WCF.OfflineRecorderInfo;
            if ((offlineRecInfo != null) && (offlineDevice != null))
            {
                if (!IsSourceInUse(offlineDevice.SourceId))
                {
                    System.Collections.Generic.List<VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo> arr = new System.Collections.Generic.List<VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo>();

                    foreach (VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo source in offlineRecInfo.OfflineSources)
                    {
                        if (!(source.SourceId.Equals(offlineDevice.SourceId)))
                        {
                            arr.Add(source);
                        }
                    }

                    offlineRecInfo.OfflineSources = arr.ToArray();
                }
            }
        }

        /// <summary>
        /// Renames a device
        /// </summary>
        /// <param name="deviceId">The device id for the device to rename</param>
        /// <param name="name">The new name for the device</param>
        public void RenameDevice(Guid deviceId, string name)
        {
            DeviceTypes deviceType;
            Device device = GetDevice(deviceId, out deviceType);
            if (device != null)
            {
                if (deviceType == DeviceTypes.Camera)
                {
                    _cameraListByName.Remove(device.Name);
                    _cameraListByName[name] = device as Camera;
                }
                device.DeviceInfo.Name = name;
            }
        }

        /// <summary>
        /// Add a new camera group, it will be added to the group of cameras for the specific Management Server sub-system server Id.
        /// </summary>
        /// <param name="serverId">Identifies the ManagementServer sub-system to add the camera group to</param>
        /// <param name="cameraGroupInfo">The object containing all the data needed for the camera group information</param>
        public void AddCameraGroup(Guid serverId, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo cameraGroupInfo)
        {
            if (!_serverInfos.ContainsKey(serverId))
                throw new ArgumentException("Server id does not exists");

            VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo[] array = _serverInfos[serverId].ConfigurationInfo.CameraGroups;
            _serverInfos[serverId].ConfigurationInfo.CameraGroups = _serverInfos[serverId].ConfigurationHelper.CreateCameraGroupInfoArray(array.Length + 1);
            int i = 0;
            for (; i < array.Length; i++)
                _serverInfos[serverId].ConfigurationInfo.CameraGroups[i] = array[i];
            _serverInfos[serverId].ConfigurationInfo.CameraGroups[i] = cameraGroupInfo;
        }

        /// <summary>
        /// Add a new camera, to a specific camera group, in a specific Management Server sub-system
        /// </summary>
        /// <param name="cameraInfo">The object containing all the data needed for the camera information</param>
        /// <param name="groupId">Identifies the group the camera should be added to</param>
        /// <param name="serverId">Identifies the ManagementServer sub-system to add the camera group to</param>
        public void AddCamera(VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo cameraInfo, Guid groupId, Guid serverId)
        {
            CameraGroup group = GetCameraGroup(serverId, groupId);
            if (group == null)
                throw new ArgumentException("Camera group cannot be found");

            if (!_serverInfos.ContainsKey(serverId) || _serverInfos[serverId].ConfigurationInfo == null || _serverInfos[serverId].ConfigurationInfo.Recorders == null)
                throw new ArgumentException("Server id not found in the configuration");
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo[] array = _serverInfos[serverId].ConfigurationInfo.Recorders;

            foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo rec in array)
            {
                if (rec.RecorderId.Equals(cameraInfo.RecorderId))
                {
                    VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo[] cameras = rec.Cameras;
                    rec.Cameras = _serverInfos[serverId].ConfigurationHelper.CreateCameraInfoArray(cameras.Length + 1);
                    for (int i = 0; i < cameras.Length; i++)
                        rec.Cameras[i] = cameras[i];
                    rec.Cameras[cameras.Length] = cameraInfo;
                    break;
                }
            }

            Camera c = Camera.Create(this, cameraInfo);
            c.ServerId = serverId;
            try
            {
                _cameraList.Add(c);
            }
            catch (ArgumentException ae)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddCamera ArgumentException: " + ae.Message);
#endif
                throw new IdenticalItemException(typeof(Camera), GetCamera(c.DeviceId), c);
            }
            try
            {
                _cameraListByName.Add(c.Name, c);
            }
            catch (Exception ee)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddCamera Exception: " + ee.Message);
#endif
            }

            try
            {
                _cameraListByRecorder[c.Recorder.RecorderId].Add(c);
            }
            catch (Exception ee)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddCamera Exception: " + ee.Message);
#endif
            }

            VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo groupInfo = (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraGroupInfo)group.GroupInfo;
            Guid[] cameraIds = groupInfo.Cameras;
            groupInfo.Cameras = new Guid[cameraIds.Length + 1];
            for (int i = 0; i < cameraIds.Length; i++)
                groupInfo.Cameras[i] = cameraIds[i];
            groupInfo.Cameras[cameraIds.Length] = c.DeviceId;
        }

        /// <summary>
        /// Add a new microphone group, it will be added to the group of microphones for the specific Management Server sub-system server Id.
        /// </summary>
        /// <param name="serverId">Identifies the ManagementServer sub-system to add the microphone group to</param>
        /// <param name="microphoneGroupInfo">The object containing all the data needed for the microphone group information</param>
        public void AddMicrophoneGroup(Guid serverId, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo microphoneGroupInfo)
        {
            if (!_serverInfos.ContainsKey(serverId))
                throw new ArgumentException("Server id does not exists");

            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo[] array = _serverInfos[serverId].ConfigurationInfo.MicrophoneGroups;
            _serverInfos[serverId].ConfigurationInfo.MicrophoneGroups = _serverInfos[serverId].ConfigurationHelper.CreateMicrophoneGroupInfoArray(array.Length + 1);
            int i = 0;
            for (; i < array.Length; i++)
                _serverInfos[serverId].ConfigurationInfo.MicrophoneGroups[i] = array[i];
            _serverInfos[serverId].ConfigurationInfo.MicrophoneGroups[i] = microphoneGroupInfo;
        }

        /// <summary>
        /// Add a new microphone, to a specific microphone group, in a specific Management Server sub-system
        /// </summary>
        /// <param name="microphoneInfo">The object containing all the data needed for the microphone information</param>
        /// <param name="groupId">Identifies the group the microphone should be added to</param>
        /// <param name="serverId">Identifies the ManagementServer sub-system to add the microphone group to</param>
        public void AddMichrophone(VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo microphoneInfo, Guid groupId, Guid serverId)
        {
            MicrophoneGroup group = GetMicrophoneGroup(serverId, groupId);
            if (group == null)
                throw new ArgumentException("Microphone group cannot be found");

            if (!_serverInfos.ContainsKey(serverId) || _serverInfos[serverId].ConfigurationInfo == null || _serverInfos[serverId].ConfigurationInfo.Recorders == null)
                throw new ArgumentException("Server id not found in the configuration");
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo[] array = _serverInfos[serverId].ConfigurationInfo.Recorders;

            foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo rec in array)
            {
                if (rec.RecorderId.Equals(microphoneInfo.RecorderId))
                {
                    VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo[] microphones = rec.Microphones;
                    rec.Microphones = _serverInfos[serverId].ConfigurationHelper.CreateMicrophoneInfoArray(microphones.Length + 1);
                    for (int i = 0; i < microphones.Length; i++)
                        rec.Microphones[i] = microphones[i];
                    rec.Microphones[microphones.Length] = microphoneInfo;
                    break;
                }
            }

            Microphone c = Microphone.Create(this, microphoneInfo);
            c.ServerId = serverId;
            try
            {
                _microphoneList.Add(c);
            }
            catch (ArgumentException ae)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddMicrophone ArgumentException: " + ae.Message);
#endif
                throw new IdenticalItemException(typeof(Microphone), GetMicrophone(c.DeviceId), c);
            }
            try
            {
                _microphoneListByRecorder[c.Recorder.RecorderId].Add(c);
            }
            catch (Exception ee)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddMicrophone Exception: " + ee.Message);
#endif
            }

            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo groupInfo = (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneGroupInfo)group.GroupInfo;
            Guid[] microphoneIds = groupInfo.Microphones;
            groupInfo.Microphones = new Guid[microphoneIds.Length + 1];
            for (int i = 0; i < microphoneIds.Length; i++)
                groupInfo.Microphones[i] = microphoneIds[i];
            groupInfo.Microphones[microphoneIds.Length] = c.DeviceId;
        }

        /// <summary>
        /// Add a new speaker group, it will be added to the group of speakers for the specific Management Server sub-system server Id.
        /// </summary>
        /// <param name="serverId">Identifies the ManagementServer sub-system to add the speaker group to</param>
        /// <param name="speakerGroupInfo">The object containing all the data needed for the speaker group information</param>
        public void AddSpeakerGroup(Guid serverId, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo speakerGroupInfo)
        {
            if (!_serverInfos.ContainsKey(serverId))
                throw new ArgumentException("Server id does not exists");

            VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo[] array = _serverInfos[serverId].ConfigurationInfo.SpeakerGroups;
            _serverInfos[serverId].ConfigurationInfo.SpeakerGroups = _serverInfos[serverId].ConfigurationHelper.CreateSpeakerGroupInfoArray(array.Length + 1);
            int i = 0;
            for (; i < array.Length; i++)
                _serverInfos[serverId].ConfigurationInfo.SpeakerGroups[i] = array[i];
            _serverInfos[serverId].ConfigurationInfo.SpeakerGroups[i] = speakerGroupInfo;
        }

        /// <summary>
        /// Add a new speaker, to a specific speaker group, in a specific Management Server sub-system
        /// </summary>
        /// <param name="speakerInfo">The object containing all the data needed for the speaker information</param>
        /// <param name="groupId">Identifies the group the speaker should be added to</param>
        /// <param name="serverId">Identifies the ManagementServer sub-system to add the speaker group to</param>
        public void AddSpeaker(VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo speakerInfo, Guid groupId, Guid serverId)
        {
            SpeakerGroup group = GetSpeakerGroup(serverId, groupId);
            if (group == null)
                throw new ArgumentException("Speaker group cannot be found");

            if (!_serverInfos.ContainsKey(serverId) || _serverInfos[serverId].ConfigurationInfo == null || _serverInfos[serverId].ConfigurationInfo.Recorders == null)
                throw new ArgumentException("Server id not found in the configuration");
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo[] array = _serverInfos[serverId].ConfigurationInfo.Recorders;

            foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo rec in array)
            {
                if (rec.RecorderId.Equals(speakerInfo.RecorderId))
                {
                    VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo[] speakers = rec.Speakers;
                    rec.Speakers = _serverInfos[serverId].ConfigurationHelper.CreateSpeakerInfoArray(speakers.Length + 1);
                    for (int i = 0; i < speakers.Length; i++)
                        rec.Speakers[i] = speakers[i];
                    rec.Speakers[speakers.Length] = speakerInfo;
                    break;
                }
            }

            Speaker c = Speaker.Create(this, speakerInfo);
            c.ServerId = serverId;
            try
            {
                _speakerList.Add(c);
            }
            catch (ArgumentException ae)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddSpeaker ArgumentException: " + ae.Message);
#endif
                throw new IdenticalItemException(typeof(Speaker), GetSpeaker(c.DeviceId), c);
            }
            try
            {
                _speakerListByRecorder[c.Recorder.RecorderId].Add(c);
            }
            catch (Exception ee)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddSpeaker Exception: " + ee.Message);
#endif
            }

            VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo groupInfo = (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerGroupInfo)group.GroupInfo;
            Guid[] speakerIds = groupInfo.Speakers;
            groupInfo.Speakers = new Guid[speakerIds.Length + 1];
            for (int i = 0; i < speakerIds.Length; i++)
                groupInfo.Speakers[i] = speakerIds[i];
            groupInfo.Speakers[speakerIds.Length] = c.DeviceId;
        }

        /// <summary>
        /// Add a metadata device to a specific metadata device group, in a specific Management Server sub-system, forTC2010 and above.
        /// </summary>
        /// <param name="metadataDeviceInfo">The object containing all the data needed for the metadata device information</param>
        /// <param name="groupId">Identify the group the metadata device should be added to</param>
        /// <param name="serverId">Identifies the ManagementServer sub-system to add the metadata device to</param>
        public void AddMetadataDevice(VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo metadataDeviceInfo, Guid groupId, Guid serverId)
        {
            MetadataDeviceGroup group = GetMetadataDeviceGroup(serverId, groupId);
            if (group == null)
                throw new ArgumentException("Metadata device group cannot be found");

            if (!_serverInfos.ContainsKey(serverId) || _serverInfos[serverId].ConfigurationInfo == null || _serverInfos[serverId].ConfigurationInfo.Recorders == null)
                throw new ArgumentException("Server id not found in the configuration");
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo[] array = _serverInfos[serverId].ConfigurationInfo.Recorders;

            foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo rec in array)
            {
                if (rec.RecorderId.Equals(metadataDeviceInfo.RecorderId))
                {
                    VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo[] metadataDevices = rec.MetadataDevices;
                    rec.MetadataDevices = _serverInfos[serverId].ConfigurationHelper.CreateMetadataDeviceInfoArray(metadataDevices.Length + 1);
                    for (int i = 0; i < metadataDevices.Length; i++)
                        rec.MetadataDevices[i] = metadataDevices[i];
                    rec.MetadataDevices[metadataDevices.Length] = metadataDeviceInfo;
                    break;
                }
            }

            MetadataDevice c = MetadataDevice.Create(this, metadataDeviceInfo);
            c.ServerId = serverId;
            try
            {
                _metadataList.Add(c);
            }
            catch (ArgumentException ae)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddMetadataDevice ArgumentException: " + ae.Message);
#endif
                throw new IdenticalItemException(typeof(MetadataDevice), GetMetadataDevice(c.DeviceId), c);
            }
            try
            {
                _metadataListByRecorder[c.Recorder.RecorderId].Add(c);
            }
            catch (Exception ee)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddMetadataDevice Exception: " + ee.Message);
#endif
            }

            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo groupInfo = (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceGroupInfo)group.GroupInfo;
            Guid[] metadataIds = groupInfo.MetadataDevices;
            groupInfo.MetadataDevices = new Guid[metadataIds.Length + 1];
            for (int i = 0; i < metadataIds.Length; i++)
                groupInfo.MetadataDevices[i] = metadataIds[i];
            groupInfo.MetadataDevices[metadataIds.Length] = c.DeviceId;
        }

        /// <summary>
        /// Add a new off-line source info (off-line video), to a specific recorder (or off-line recorder), in a specific Management Server sub-system.
        /// </summary>
        /// <param name="offlineSourceInfo">The object containing all the data needed for the added off-line source info</param>
        /// <param name="serverId">Identifies the ManagementServer sub-system to add the off-line source information to</param>
        /// <param name="recorderId">Identifies the recorder to connect the off-line source to</param>
        public void AddSource(VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo offlineSourceInfo, Guid serverId, Guid recorderId)
        {
            VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo[] array = _serverInfos[serverId].ConfigurationInfo.Recorders;
            foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo rec in array)
            {
                if (rec.RecorderId.Equals(recorderId))
                {
                    VideoOS.Common.Proxy.Server.WCF.OfflineRecorderInfo offlineRecorderInfo = rec as VideoOS.Common.Proxy.Server.WCF.OfflineRecorderInfo;
                    if (offlineRecorderInfo == null)
                        break;
                    if (offlineRecorderInfo.OfflineSources != null)
                    {
                        VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo[] orgSources = offlineRecorderInfo.OfflineSources;
                        offlineRecorderInfo.OfflineSources = new VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo[orgSources.Length + 1];
                        for (int i = 0; i < orgSources.Length; i++)
                            offlineRecorderInfo.OfflineSources[i] = orgSources[i];
                        offlineRecorderInfo.OfflineSources[orgSources.Length] = offlineSourceInfo;
                    }
                    else
                    {
                        offlineRecorderInfo.OfflineSources = new VideoOS.Common.Proxy.Server.WCF.OfflineSourceInfo[1];
                        offlineRecorderInfo.OfflineSources[0] = offlineSourceInfo;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Update the source with the approximate stored locations
        /// Used when dealing with off-line exports from another Management Server sub-system
        /// </summary>
        /// <param name="recorderId">The recorder Id</param>
        /// <param name="sourceId">The source Id</param>
        /// <param name="usefullPaths">The new locations</param>
        public void UpdateSource(Guid recorderId, Guid sourceId, string[] usefullPaths)
        {
            VideoOS.Common.Proxy.Server.WCF.OfflineRecorderInfo offlineRecorder = GetRecorder(recorderId).RawRecorder as VideoOS.Common.Proxy.Server.WCF.OfflineRecorderInfo;

            if (offlineRecorder != null)
            {
                for (int sourcessIndex = 0; sourcessIndex < offlineRecorder.OfflineSources.Length; sourcessIndex++)
                {
                    if (offlineRecorder.OfflineSources[sourcessIndex].SourceId == sourceId)
                    {
                        offlineRecorder.OfflineSources[sourcessIndex].UsefullPaths = usefullPaths;
                    }
                }
            }
        }

        private void AddConfiguration(IServerInfo serverInfo, bool serverAllreadyAdded)
        {
            if (serverInfo != null)
            {
                Guid serverId = serverInfo.Id;

                if (!serverAllreadyAdded)
                {
                    try
                    {
                        _serverInfos.Add(serverId, serverInfo);
                    }
                    catch (ArgumentException ae)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration ArgumentException: " + ae.Message);
#endif
                        throw new IdenticalItemException(typeof(ServerInfo), GetServerInfo(serverId), serverInfo);
                    }
                }
                else if (!_serverInfos.ContainsKey(serverId))
                {
                    _serverInfos.Add(serverId, serverInfo);
                }

                if (serverInfo.ConfigurationInfo != null)
                {
                    #region Groups
                    if (serverInfo.ConfigurationInfo.EventTypeGroups != null)
                    {
                        List<EventTypeGroup> list = new List<EventTypeGroup>();
                        list.Add(EventTypeGroup.CreateServerEventTypeGroup(serverInfo, this));
                        _eventTypeGroupsByServer.Add(serverId, list);
                    }

                    if (serverInfo.ConfigurationInfo.CameraGroups != null)
                    {
                        List<CameraGroup> list = new List<CameraGroup>();
                        list.Add(CameraGroup.CreateCameraGroup(serverInfo, this));
                        _cameraGroupsByServer.Add(serverId, list);
                    }

                    if (serverInfo.ConfigurationInfo.InputGroups != null)
                    {
                        List<InputGroup> list = new List<InputGroup>();
                        list.Add(InputGroup.CreateInputGroup(serverInfo, this));
                        _inputGroupsByServer.Add(serverId, list);
                    }

                    if (serverInfo.ConfigurationInfo.OutputGroups != null)
                    {
                        List<OutputGroup> list = new List<OutputGroup>();
                        list.Add(OutputGroup.CreateOutputGroup(serverInfo, this));
                        _outputGroupsByServer.Add(serverId, list);
                    }

                    if (serverInfo.ConfigurationInfo.MicrophoneGroups != null)
                    {
                        List<MicrophoneGroup> list = new List<MicrophoneGroup>();
                        list.Add(MicrophoneGroup.CreateMicrophoneGroup(serverInfo, this));
                        _microphoneGroupsByServer.Add(serverId, list);
                    }

                    if (serverInfo.ConfigurationInfo.SpeakerGroups != null)
                    {
                        List<SpeakerGroup> list = new List<SpeakerGroup>();
                        list.Add(SpeakerGroup.CreateSpeakerGroup(serverInfo, this));
                        _speakerGroupsByServer.Add(serverId, list);
                    }

                    if (serverInfo.ConfigurationInfo.MetadataDeviceGroups != null)
                    {
                        List<MetadataDeviceGroup> list = new List<MetadataDeviceGroup>();
                        list.Add(MetadataDeviceGroup.CreateMetadataDeviceGroup(serverInfo, this));
                        _metadataGroupsByServer.Add(serverId, list);
                    }
                    #endregion

                    #region Event types
                    if (serverInfo.ConfigurationInfo.EventTypes != null)
                    {
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IEventTypeInfo et in serverInfo.ConfigurationInfo.EventTypes)
                        {
                            HasEvents = true;
                            EventType eventType = new EventType(this, et);
                            eventType.ServerId = serverId;
                            try
                            {
                                _eventTypes.Add(et.EventTypeId, eventType);
                            }
                            catch (ArgumentException ae)
                            {
#if DEBUG
                                Console.WriteLine("ServerConfiguration.AddConfiguration Exception: " + ae.Message);
#endif
                                throw new IdenticalItemException(typeof(EventType), GetEventType(eventType.EventTypeId), eventType);
                            }
                        }
                    }
                    #endregion

                    #region Book marks
                    if (serverInfo.ConfigurationInfo.BookmarkSettings != null)
                    {
                        _bookmarkSetting.Add(serverId, new BookmarkSetting(this, serverInfo.ConfigurationInfo.BookmarkSettings));
                    }
                    #endregion

                    #region Retention settings
                    if (serverInfo.ConfigurationInfo.RetentionSettings != null)
                    {
                        _retentionSetting.Add(serverId, new RetentionSetting(this, serverInfo.ConfigurationInfo.RetentionSettings));
                    }
                    #endregion

                    #region Server options
                    ServerOptions serverOptions = new ServerOptions(serverInfo.ConfigurationInfo.ServerOptions);
                    _serverOptions.Add(serverId, serverOptions);
                    #endregion

                    #region Recorders and the devices they have
                    if (serverInfo.ConfigurationInfo.Recorders != null)
                    {
                        List<Recorder> recorders = new List<Recorder>();

                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo in serverInfo.ConfigurationInfo.Recorders)
                        {
                            AddRecorder(serverId, recorders, recorderInfo);
                        }

                        _recordersByServer.Add(serverId, recorders);

                    }
                    #endregion

                    #region Device mappings
                    if (serverInfo.ConfigurationInfo.DeviceMappings != null)
                    {
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceMappingInfo dm in serverInfo.ConfigurationInfo.DeviceMappings)
                        {
                            if (GetDevice(dm.DeviceA) != null && GetDevice(dm.DeviceB) != null)
                            {
                                DeviceMapping dmp = new DeviceMapping(this, dm);
                                dmp.ServerId = serverId;
                                _mappingList.Add(dmp);
                            }
                        }
                    }
                    #endregion
                }

                if (!serverAllreadyAdded)
                {
                    // recursively adding servers in the hierarchy
                    foreach (IServerInfo slave in serverInfo.Slaves)
                    {
                        AddConfiguration(slave, false);
                    }
                }
            }
        }

        private void AddRecorder(Guid serverId, List<Recorder> recorders, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo)
        {
            Recorder r = new Recorder(this, recorderInfo);
            r.ServerId = serverId;
            recorders.Add(r);

            var recorderId = recorderInfo.RecorderId;

            try
            {
                _recorderList.Add(r);
                _cameraListByRecorder.Add(recorderId, new List<Camera>());
                _inputListByRecorder.Add(recorderId, new List<Input>());
                _outputListByRecorder.Add(recorderId, new List<Output>());
                _microphoneListByRecorder.Add(recorderId, new List<Microphone>());
                _speakerListByRecorder.Add(recorderId, new List<Speaker>());
                _metadataListByRecorder.Add(recorderId, new List<MetadataDevice>());
                _hardwareListByRecorder.Add(recorderId, new List<Hardware>());
            }
            catch (ArgumentException ae)
            {
#if DEBUG
                Console.WriteLine("ServerConfiguration.AddConfiguration ArgumentException: " + ae.Message);
#endif
                throw new IdenticalItemException(typeof(Recorder), GetRecorder(r.RecorderId), r);
            }

            #region Cameras
            if (recorderInfo.Cameras != null)
            {
                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraInfo cameraInfo in recorderInfo.Cameras)
                {
                    Camera c = Camera.Create(this, cameraInfo);
                    c.ServerId = serverId;

                    if (c.EdgeStorageSupported && c.CameraAccess.RetrieveEdgeRecordings)
                    {
                        HasRetrieveEdgeRecordingsDevices = true;
                    }

                    try
                    {
                        _cameraList.Add(c);
                    }
                    catch (ArgumentException ae)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration ArgumentException: " + ae.Message);
#endif
                        throw new IdenticalItemException(typeof(Camera), GetCamera(c.DeviceId), c);
                    }
                    try
                    {
                        _cameraListByName.Add(cameraInfo.Name, c);
                    }
                    catch (Exception ee)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration Exception: " + ee.Message);
#endif
                    }
                    try
                    {
                        _cameraListByRecorder[recorderId].Add(c);
                    }
                    catch (Exception ee)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration Exception: " + ee.Message);
#endif
                    }
                }
            }
            #endregion

            #region Inputs
            if (recorderInfo.Inputs != null)
            {
                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputInfo inputInfo in recorderInfo.Inputs)
                {
                    Input i = new Input(this, inputInfo);
                    i.ServerId = serverId;
                    try
                    {
                        _inputList.Add(i);
                    }
                    catch (ArgumentException ae)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration ArgumentException: " + ae.Message);
#endif
                        throw new IdenticalItemException(typeof(Input), GetInput(i.DeviceId), i);
                    }
                    try
                    {
                        _inputListByRecorder[recorderId].Add(i);
                    }
                    catch (Exception ee)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration Exception: " + ee.Message);
#endif
                    }
                }
            }
            #endregion

            #region Outputs
            if (recorderInfo.Outputs != null)
            {
                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputInfo outputInfo in recorderInfo.Outputs)
                {
                    HasOutputs = true;
                    Output o = new Output(this, outputInfo);
                    o.ServerId = serverId;
                    try
                    {
                        _outputList.Add(o);
                    }
                    catch (ArgumentException ae)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration ArgumentException: " + ae.Message);
#endif
                        throw new IdenticalItemException(typeof(Output), GetOutput(o.DeviceId), o);
                    }
                    try
                    {
                        _outputListByRecorder[recorderId].Add(o);
                    }
                    catch (Exception ee)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration Exception: " + ee.Message);
#endif
                    }
                }
            }
            #endregion

            #region Hardware
            if (recorderInfo.Hardware != null)
            {
                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IHardwareInfo hinfo in recorderInfo.Hardware)
                {
                    Hardware hardware = new Hardware(this, hinfo);
                    hardware.ServerId = serverId;
                    if (hinfo.Interconnected == true)
                        HasInterconnectedHardware = true;

                    try
                    {
                        _hardwareList.Add(hardware);
                    }
                    catch (ArgumentException ae)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration ArgumentException: " + ae.Message);
#endif
                        throw new IdenticalItemException(typeof(Hardware), GetHardware(hardware.HardwareId), hardware);
                    }
                    try
                    {
                        _hardwareListByRecorder[recorderId].Add(hardware);
                    }
                    catch (Exception ee)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration Exception: " + ee.Message);
#endif
                    }
                }
            }
            #endregion

            IServerInfo serverInfo = this._serverInfos[serverId];
            ServerOptions serverOptions = GetServerOptions(serverId);

            bool olderSecurity = false; // not calculated
            if (serverInfo.ServerType == ServerTypes.Corporate && serverInfo.ProtocolVersion < 6)
            { // not calculated correctly in COrpora 5.6 and older
                olderSecurity = true;
            }

            #region Microphones
            if (recorderInfo.Microphones != null)
            {
                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo microphoneInfo in recorderInfo.Microphones)
                {
                    if (olderSecurity)
                    {
                        if (microphoneInfo.MicrophoneSecurity != null)
                        {
                            microphoneInfo.MicrophoneSecurity.ExportDatabase = microphoneInfo.MicrophoneSecurity.Browse && serverOptions.DatabaseExportEnabled;
                            microphoneInfo.MicrophoneSecurity.GetSequences = microphoneInfo.MicrophoneSecurity.Browse;
                        }
                    }
                    Microphone m = Microphone.Create(this, microphoneInfo);
                    m.ServerId = serverId;

                    try
                    {
                        _microphoneList.Add(m);
                    }
                    catch (ArgumentException ae)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration ArgumentException: " + ae.Message);
#endif
                        throw new IdenticalItemException(typeof(Microphone), GetMicrophone(m.DeviceId), m);
                    }
                    try
                    {
                        _microphoneListByRecorder[recorderId].Add(m);
                    }
                    catch (Exception ee)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration Exception: " + ee.Message);
#endif
                    }
                }
            }
            #endregion

            #region Speakers
            if (recorderInfo.Speakers != null)
            {
                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo speakerInfo in recorderInfo.Speakers)
                {
                    if (olderSecurity)
                    {
                        if (speakerInfo.SpeakerSecurity != null)
                        {
                            speakerInfo.SpeakerSecurity.ExportDatabase = speakerInfo.SpeakerSecurity.Browse;
                            speakerInfo.SpeakerSecurity.GetSequences = speakerInfo.SpeakerSecurity.Browse;
                        }
                    }
                    Speaker s = Speaker.Create(this, speakerInfo);
                    s.ServerId = serverId;

                    try
                    {
                        _speakerList.Add(s);
                    }
                    catch (ArgumentException ae)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration ArgumentException: " + ae.Message);
#endif
                        throw new IdenticalItemException(typeof(Speaker), GetSpeaker(s.DeviceId), s);
                    }
                    try
                    {
                        _speakerListByRecorder[recorderId].Add(s);
                    }
                    catch (Exception ee)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration Exception: " + ee.Message);
#endif
                    }
                }
            }
            #endregion

            #region Metadata
            if (recorderInfo.MetadataDevices != null)
            {
                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo speakerInfo in recorderInfo.MetadataDevices)
                {
                    MetadataDevice s = MetadataDevice.Create(this, speakerInfo);
                    s.ServerId = serverId;

                    try
                    {
                        _metadataList.Add(s);
                    }
                    catch (ArgumentException ae)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration ArgumentException: " + ae.Message);
#endif
                        throw new IdenticalItemException(typeof(MetadataDevice), GetMetadataDevice(s.DeviceId), s);
                    }
                    try
                    {
                        _metadataListByRecorder[recorderId].Add(s);
                    }
                    catch (Exception ee)
                    {
#if DEBUG
                        Console.WriteLine("ServerConfiguration.AddConfiguration Exception: " + ee.Message);
#endif
                    }
                }
            }
            #endregion
        }


        private void AddMasterConfiguration(IServerInfo serverInfo)
        {
            if (serverInfo != null)
            {
                if (serverInfo.ConfigurationInfo != null)
                {
                    #region Matrix monitors
                    if (serverInfo.ConfigurationInfo.MatrixMonitors != null)
                    {
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMatrixMonitorInfo m in serverInfo.ConfigurationInfo.MatrixMonitors)
                        {
                            _matrixMonitorList.Add(new MatrixMonitor(this, m));
                        }
                    }
                    #endregion

                    #region Licenses
                    if (serverInfo.ConfigurationInfo.Licenses != null)
                    {
                        foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.ILicenseInfo l in serverInfo.ConfigurationInfo.Licenses)
                        {
                            License license = new License(this, l);
                            try
                            {
                                _licenseList.Add(l.LicenseId, license);
                            }
                            catch (ArgumentException ae)
                            {
#if DEBUG
                                Console.WriteLine("ServerConfiguration.AddMasterConfiguration ArgumentException: " + ae.Message);
#endif
                                throw new IdenticalItemException(typeof(License), GetLicense(license.LicenseId), license);
                            }
                        }
                    } 
                    #endregion
                }
            }
        }

        /// <summary>
        /// Update info from the RecorderFailoverInfo object (provided by secondary management servers or recorders)
        /// </summary>
        /// <param name="newRecorderInfo">New recorder info to aggregate to the current configuration</param>
        /// <returns>True if any recorder information is changed (such as address or hostname)</returns>
        public bool UpdateRecorderInfo(RecorderFailoverInfo newRecorderInfo)
        {
            // Assume secondary Management Servers do not report recorder information so far so leave server id alone and ignore sub-keys if any

            bool retVal = false;
            // Find in which configuration subsystem the recorder belongs to
            Recorder currentRecorder = GetRecorder(newRecorderInfo.RecorderId);
            if (currentRecorder == null)
                return retVal;

            Guid serverId = currentRecorder.ServerId;

            IServerInfo serverInfo;
            if (_serverInfos.TryGetValue(serverId, out serverInfo) && serverInfo.HasConfiguration)
            {
                foreach (VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo recorderInfo in serverInfo.ConfigurationInfo.Recorders)
                {
                    if (recorderInfo.RecorderId.Equals(newRecorderInfo.RecorderId))
                    {
                        // Copy information from newRecorderInfo to the current configuration
                        if (HasRecorderAddressChanged(recorderInfo.WebServerUri, newRecorderInfo.WebServerUri))
                        {
                            retVal = true;
                        }
                        recorderInfo.Description = newRecorderInfo.Description;

                        if (!String.IsNullOrWhiteSpace(newRecorderInfo.HostName))
                            recorderInfo.HostName = newRecorderInfo.HostName;
                        if (!String.IsNullOrWhiteSpace(newRecorderInfo.Name))
                            recorderInfo.Name = newRecorderInfo.Name;
                        if (!String.IsNullOrWhiteSpace(newRecorderInfo.WebServerUri))
                            recorderInfo.WebServerUri = newRecorderInfo.WebServerUri;
                        recorderInfo.LastModified = newRecorderInfo.LastModified;

                        break;
                    }
                }
            }
            return retVal;
        }

        private static bool HasRecorderAddressChanged(string currentWebServerUri, string newWebServerUri)
        {
            if (string.IsNullOrWhiteSpace(newWebServerUri))
            {
                return false; // If newWebServerUri is empty or whitespace, no change.
            }

            return !string.Equals(currentWebServerUri, newWebServerUri, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The specified hardware device was moved from the source to the destination recorder
        /// </summary>
        /// <param name="hardwareId"></param>
        /// <param name="sourceRecorderServerId"></param>
        /// <param name="destinationRecordingServerId"></param>
        public Guid[] HardwareMoved(Guid hardwareId, Guid sourceRecorderServerId, Guid destinationRecordingServerId)
        {
            List<Guid> ids = new List<Guid>();
            if (_hardwareListByRecorder.TryGetValue(sourceRecorderServerId, out var currentHardware))
            {
                if (_hardwareListByRecorder.TryGetValue(destinationRecordingServerId, out var destinationHardware))
                {
                    // Find in which configuration subsystem the source recorder belongs to
                    Hardware hw = currentHardware.Find(delegate(Hardware x) { return x.HardwareId == hardwareId; });
                    if (hw != null)
                    {
                        currentHardware.Remove(hw);
                        destinationHardware.Add(hw);
                        hw.HardwareInfo.RecorderId = destinationRecordingServerId;
                        ids.Add(hw.HardwareId);
                        foreach (Camera camera in hw.Cameras)
                        {
                            camera.DeviceInfo.RecorderId = destinationRecordingServerId;
                            if (_cameraListByRecorder.TryGetValue(sourceRecorderServerId, out var currentCameras))
                            {
                                if (_cameraListByRecorder.TryGetValue(destinationRecordingServerId, out var destCameras))
                                {
                                    currentCameras.Remove(camera);
                                    destCameras.Add(camera);
                                    ids.Add(camera.DeviceId);
                                }
                            }
                        }

                        foreach (Microphone microphone in hw.Microphones)
                        {
                            microphone.DeviceInfo.RecorderId = destinationRecordingServerId;
                            if (_microphoneListByRecorder.TryGetValue(sourceRecorderServerId, out var currrentMicrophones))
                            {
                                if (_microphoneListByRecorder.TryGetValue(destinationRecordingServerId, out var destMicrophones))
                                {
                                    currrentMicrophones.Remove(microphone);
                                    destMicrophones.Add(microphone);
                                    ids.Add(microphone.DeviceId);
                                }
                            }
                        }

                        foreach (Speaker speaker in hw.Speakers)
                        {
                            speaker.DeviceInfo.RecorderId = destinationRecordingServerId;
                            if (_speakerListByRecorder.TryGetValue(sourceRecorderServerId, out var currentSpeakers))
                            {
                                if (_speakerListByRecorder.TryGetValue(destinationRecordingServerId, out var destSpeakers))
                                {
                                    currentSpeakers.Remove(speaker);
                                    destSpeakers.Add(speaker);
                                    ids.Add(speaker.DeviceId);
                                }
                            }
                        }

                        foreach (Input input in hw.Input)
                        {
                            input.DeviceInfo.RecorderId = destinationRecordingServerId;
                            if (_inputListByRecorder.TryGetValue(sourceRecorderServerId, out var currentInput))
                            {
                                if (_inputListByRecorder.TryGetValue(destinationRecordingServerId, out var destInput))
                                {
                                    currentInput.Remove(input);
                                    destInput.Add(input);
                                    ids.Add(input.DeviceId);
                                }
                            }
                        }

                        foreach (Output output in hw.Output)
                        {
                            output.DeviceInfo.RecorderId = destinationRecordingServerId;
                            if (_outputListByRecorder.TryGetValue(sourceRecorderServerId, out var currentOutput))
                            {
                                if (_outputListByRecorder.TryGetValue(destinationRecordingServerId, out var destOutput))
                                {
                                    currentOutput.Remove(output);
                                    destOutput.Add(output);
                                    ids.Add(output.DeviceId);
                                }
                            }
                        }

                        foreach (MetadataDevice device in hw.MetadataDevice)
                        {
                            device.DeviceInfo.RecorderId = destinationRecordingServerId;
                            if (_metadataListByRecorder.TryGetValue(sourceRecorderServerId, out var currentMetaData))
                            {
                                if (_metadataListByRecorder.TryGetValue(destinationRecordingServerId, out var destMetaData))
                                {
                                    currentMetaData.Remove(device);
                                    destMetaData.Add(device);
                                    ids.Add(device.DeviceId);
                                }
                            }
                        }
                    }
                }
            }
            return ids.ToArray();
        }

        /// <summary>
        /// From IDisposable interface
        /// </summary>
        public void Dispose()
        {
        }
    }
}
