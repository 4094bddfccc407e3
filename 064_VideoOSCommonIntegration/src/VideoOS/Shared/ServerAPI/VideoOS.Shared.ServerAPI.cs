using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Shared.ServerAPI
{
    public abstract class ConfigurationItem : IConfigurationItem
    {
        /// <summary>
        /// This is set by the public constructor, or later through the internal setter when the
        /// internal parameterless constructor is used. Until then it is null.
        /// </summary>
        private ServerConfiguration _serverConfiguration;

        /// <summary>
        /// Returns the configurationInfo for the item.
        /// </summary>
        public ServerConfiguration ServerConfig
        {
            get { return _serverConfiguration; }
            internal set { _serverConfiguration = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal ConfigurationItem()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverConfiguration">serverconfiguration.</param>
        public ConfigurationItem(ServerConfiguration serverConfiguration)
        {
            _serverConfiguration = serverConfiguration;
        }

    }

    /// <summary>
    /// Recorders are keyed by RecorderId, and inserting a second recorder with the same id throws.
    /// </summary>
    internal class RecorderCollection:KeyedCollection<Guid, Recorder>
    {
        protected override System.Guid GetKeyForItem(Recorder recorder)
        {
            return recorder.RecorderId;
        }
    }
    /// <summary>
    /// Devices are keyed by DeviceId. Duplicate ids within one collection throw on Add, but the
    /// same id may exist in different device collections.
    /// </summary>
    internal class CameraCollection : KeyedCollection<Guid, Camera>
    {
        protected override System.Guid GetKeyForItem(Camera camera)
        {
            return camera.DeviceId;
        }
    }
    internal class OutputCollection : KeyedCollection<Guid, Output>
    {
        protected override System.Guid GetKeyForItem(Output output)
        {
            return output.DeviceId;
        }
    }
    internal class InputCollection : KeyedCollection<Guid, Input>
    {
        protected override System.Guid GetKeyForItem(Input input)
        {
            return input.DeviceId;
        }
    }
    internal class MicrophoneCollection : KeyedCollection<Guid, Microphone>
    {
        protected override System.Guid GetKeyForItem(Microphone microphone)
        {
            return microphone.DeviceId;
        }
    }
    internal class SpeakerCollection : KeyedCollection<Guid, Speaker>
    {
        protected override System.Guid GetKeyForItem(Speaker speaker)
        {
            return speaker.DeviceId;
        }
    }
    internal class MetadataDeviceCollection : KeyedCollection<Guid, MetadataDevice>
    {
        protected override System.Guid GetKeyForItem(MetadataDevice metadata)
        {
            return metadata.DeviceId;
        }
    }
    /// <summary>
    /// Unlike the device collections, hardware is keyed by HardwareId.
    /// </summary>
    internal class HardwareCollection : KeyedCollection<Guid, Hardware>
    {
        protected override System.Guid GetKeyForItem(Hardware hardware)
        {
            return hardware.HardwareId;
        }
    }

    /// <summary>
    /// Represents the configuration of the surveillance system.
    /// </summary>
    public sealed class ServerConfiguration : ISystemEventTypesProvider
    {
        private CameraCollection _cameraList;
        private InputCollection _inputList;
        private OutputCollection _outputList;
        private MicrophoneCollection _microphoneList;
        private SpeakerCollection _speakerList;
        private MetadataDeviceCollection _metadataDeviceList;
        private HardwareCollection _hardwareList;
        private ConfigurationInfo _proxy;

        /// <summary>
        /// All the device lists below are built once, on first access, from the proxy and then
        /// cached for the life of this object. Later changes to the proxy's recorders are not seen
        /// by them, while getters that read the proxy directly (Recorders, GetRecorder, the
        /// Get...s(recorderId) methods) do see them. The lazy build is not synchronized, so two
        /// threads reaching it at once can each build a list.
        /// </summary>
        internal CameraCollection CameraList
        {
            get
            {
                // A null Recorders array, or a null Cameras array on any recorder, throws here.
                // Only the Recorders property swaps a null recorder array for an empty one.
                if (_cameraList == null)
                {
                    _cameraList = new CameraCollection();
                    foreach (RecorderInfo recInfo in _proxy.Recorders)
                    {
                        foreach (CameraInfo camInfo in recInfo.Cameras)
                        {
                            // KeyedCollection.Add throws ArgumentException on a duplicate key, so
                            // a camera id that appears under two recorders makes this getter
                            // throw, and the list stays partly filled. Every later access then
                            // returns that partial list, because the field is already non-null.
                            _cameraList.Add(new Camera(this, camInfo));
                        }
                    }
                }
                return _cameraList;
            }
        }
        internal InputCollection InputList
        {
            get
            {
                if (_inputList == null)
                {
                    _inputList = new InputCollection();
                    foreach (RecorderInfo recInfo in _proxy.Recorders)
                    {
                        foreach (InputInfo inputInfo in recInfo.Inputs)
                        {
                            _inputList.Add(new Input(this, inputInfo));
                        }
                    }
                }
                return _inputList;
            }
        }

        internal OutputCollection OutputList
        {
            get
            {
                if (_outputList == null)
                {
                    _outputList = new OutputCollection();
                    foreach (RecorderInfo recInfo in _proxy.Recorders)
                    {
                        foreach (OutputInfo outputInfo in recInfo.Outputs)
                        {
                            _outputList.Add(new Output(this, outputInfo));
                        }
                    }
                }
                return _outputList;
            }
        }
        internal MicrophoneCollection MicrophoneList
        {
            get
            {
                if (_microphoneList == null)
                {
                    _microphoneList = new MicrophoneCollection();
                    foreach (RecorderInfo recInfo in _proxy.Recorders)
                    {
                        foreach (MicrophoneInfo microphoneInfo in recInfo.Microphones)
                        {
                            _microphoneList.Add(new Microphone(this, microphoneInfo));
                        }
                    }
                }
                return _microphoneList;
            }
        }
        internal SpeakerCollection SpeakerList
        {
            get
            {
                if (_speakerList == null)
                {
                    _speakerList = new SpeakerCollection();
                    foreach (RecorderInfo recInfo in _proxy.Recorders)
                    {
                        foreach (SpeakerInfo speakerInfo in recInfo.Speakers)
                        {
                            _speakerList.Add(new Speaker(this, speakerInfo));
                        }
                    }
                }
                return _speakerList;
            }
        }
        internal MetadataDeviceCollection MetadataDeviceList
        {
            get
            {
                if (_metadataDeviceList == null)
                {
                    _metadataDeviceList = new MetadataDeviceCollection();
                    foreach (RecorderInfo recInfo in _proxy.Recorders)
                    {
                        // Unlike the other device lists, a recorder's metadata device array may be
                        // null, and that recorder is then skipped instead of throwing.
                        if (recInfo.MetadataDevices != null)
                        {
                            foreach (MetadataDeviceInfo metadataDevice in recInfo.MetadataDevices)
                            {
                                _metadataDeviceList.Add(new MetadataDevice(this, metadataDevice));
                            }
                        }
                    }
                }
                return _metadataDeviceList;
            }
        }

        internal HardwareCollection HardwareList
        {
            get
            {
                if (_hardwareList == null)
                {
                    _hardwareList = new HardwareCollection();
                    foreach (RecorderInfo recInfo in _proxy.Recorders)
                    {
                        // Hardware is keyed by HardwareId, not DeviceId, and GetDevice does not
                        // search this list.
                        foreach (HardwareInfo hardware in recInfo.Hardware)
                        {
                            _hardwareList.Add(new Hardware(this, hardware));
                        }
                    }
                }
                return _hardwareList;
            }
        }

        /// <summary>
        /// Returns the server configuration for the current server.
        /// </summary>
        public ConfigurationInfo RawProxy
        {
            get
            {
                return _proxy;
            }
        }
        /// <summary>
        /// Returns the application security configuration.
        /// </summary>
        public ApplicationSecurity ApplicationAccess
        {
            get
            {
                // Each access builds a new wrapper around the proxy's security info, so nothing is
                // cached and no identity is shared between calls.
                return new ApplicationSecurity(this, _proxy.ApplicationAccess);
            }
        }

        /// <summary>
        /// Lists all recorders.
        /// </summary>
        public ReadOnlyCollection<Recorder> Recorders
        {
            get
            {
                // This writes an empty array back into the shared proxy, so after this call the
                // other getters that walk _proxy.Recorders no longer fail on a null recorder
                // array.
                if (_proxy.Recorders == null)
                    _proxy.Recorders = new RecorderInfo[] { };
                // Each call wraps the recorder infos in new Recorder objects, so two calls never
                // return the same instances.
                List<Recorder> list = new List<Recorder>();
                foreach (RecorderInfo recorderInfoLocal in _proxy.Recorders)
                {
                    list.Add(new Recorder(this, recorderInfoLocal));
                }
                return new ReadOnlyCollection<Recorder>(list);
            }
        }

        /// <summary>
        /// Lists all cameras on the complete system.
        /// </summary>
        public ReadOnlyCollection<Camera> AllCameras
        {
            get
            {
                // The returned view wraps the cached collection itself, so the same Camera
                // instances come back on every call. Callers cannot add to it through the view.
                return new ReadOnlyCollection<Camera>(CameraList);
            }
        }


        /// <summary>
        /// Lists all outputs on the complete system.
        /// </summary>
        public ReadOnlyCollection<Output> AllOutputs
        {
            get
            {
                return new ReadOnlyCollection<Output>(OutputList);
            }
        }

        /// <summary>
        /// Lists all inputs on the complete system.
        /// </summary>
        public ReadOnlyCollection<Input> AllInputs
        {
            get
            {
                return new ReadOnlyCollection<Input>(InputList);
            }
        }
        /// <summary>
        /// Lists all microphones on the complete system.
        /// </summary>
        public ReadOnlyCollection<Microphone> AllMicrophones
        {
            get
            {
                return new ReadOnlyCollection<Microphone>(MicrophoneList);
            }
        }
        /// <summary>
        /// Lists all speakers on the complete system.
        /// </summary>
        public ReadOnlyCollection<Speaker> AllSpeakers
        {
            get
            {
                return new ReadOnlyCollection<Speaker>(SpeakerList);
            }
        }
        /// <summary>
        /// Lists all metadata devices on the complete system.
        /// </summary>
        public ReadOnlyCollection<MetadataDevice> AllMetadataDevices
        {
            get
            {
                return new ReadOnlyCollection<MetadataDevice>(MetadataDeviceList);
            }
        }

        /// <summary>
        /// Lists all hardwares on the complete system.
        /// </summary>
        public ReadOnlyCollection<Hardware> AllHardwares
        {
            get
            {
                return new ReadOnlyCollection<Hardware>(HardwareList);
            }
        }

        /// <summary>
        /// Lists mapping between cameras and other types of devices.
        /// </summary>
        public ReadOnlyCollection<DeviceMapping> AllDeviceMappings
        {
            get
            {
                List<DeviceMapping> list = new List<DeviceMapping>();
                foreach (DeviceMappingInfo info in _proxy.DeviceMappings)
                {
                    // Mappings whose DeviceA or DeviceB does not resolve through GetDevice are
                    // dropped. Every DeviceMapping returned here therefore has both sides non-null
                    // at the time of the call. For example, a mapping from a camera to a hardware
                    // id is left out.
                    if ((GetDevice(info.DeviceA) != null) && (GetDevice(info.DeviceB) != null))
                    {
                        list.Add(new DeviceMapping(this, info));
                    }
                }
                return new ReadOnlyCollection<DeviceMapping>(list);
            }
        }

        /// <summary>
        /// Lists monitors set for dynamic Matrix call.
        /// </summary>
        public ReadOnlyCollection<MatrixMonitor> AllMatrixMonitors
        {
            get
            {
                List<MatrixMonitor> list = new List<MatrixMonitor>();
                // A null array from the proxy throws here. This applies to all the group, license
                // and event-type lists below, which are rebuilt with new wrappers on every call.
                foreach (MatrixMonitorInfo info in _proxy.MatrixMonitors)
                {
                    list.Add(new MatrixMonitor(this, info));
                }
                return new ReadOnlyCollection<MatrixMonitor>(list);
            }
        }

        /// <summary>
        /// Lists all event type groups.
        /// </summary>
        public ReadOnlyCollection<EventTypeGroup> EventTypeGroups
        {
            get
            {
                List<EventTypeGroup> list = new List<EventTypeGroup>();
                foreach (EventTypeGroupInfo info in _proxy.EventTypeGroups)
                {
                    list.Add(new EventTypeGroup(this, info));
                }
                return new ReadOnlyCollection<EventTypeGroup>(list);
            }
        }
        /// <summary>
        /// Lists all alert type groups.
        /// </summary>
        public ReadOnlyCollection<AlertTypeGroup> AlertTypeGroups
        {
            get
            {
                List<AlertTypeGroup> list = new List<AlertTypeGroup>();
                foreach (AlertTypeGroupInfo info in _proxy.AlertTypeGroups)
                {
                    list.Add(new AlertTypeGroup(this, info));
                }
                return new ReadOnlyCollection<AlertTypeGroup>(list);
            }
        }
        /// <summary>
        /// Lists all camera groups.
        /// </summary>
        public ReadOnlyCollection<CameraGroup> CameraGroups
        {
            get
            {
                List<CameraGroup> list = new List<CameraGroup>();
                foreach (CameraGroupInfo info in _proxy.CameraGroups)
                {
                    list.Add(new CameraGroup(this, info));
                }
                return new ReadOnlyCollection<CameraGroup>(list);
            }
        }
        /// <summary>
        /// Returns all input groups.
        /// </summary>
        public ReadOnlyCollection<InputGroup> InputGroups
        {
            get
            {
                List<InputGroup> list = new List<InputGroup>();
                foreach (InputGroupInfo info in _proxy.InputGroups)
                {
                    list.Add(new InputGroup(this, info));
                }
                return new ReadOnlyCollection<InputGroup>(list);
            }
        }
        /// <summary>
        /// Returns all output groups.
        /// </summary>
        public ReadOnlyCollection<OutputGroup> OutputGroups
        {
            get
            {
                List<OutputGroup> list = new List<OutputGroup>();
                foreach (OutputGroupInfo info in _proxy.OutputGroups)
                {
                    list.Add(new OutputGroup(this, info));
                }
                return new ReadOnlyCollection<OutputGroup>(list);
            }
        }
        /// <summary>
        /// Returns all licenses in the system.
        /// </summary>
        public ReadOnlyCollection<License> Licenses
        {
            get
            {
                List<License> list = new List<License>();
                foreach (LicenseInfo info in _proxy.Licenses)
                {
                    list.Add(new License(this, info));
                }
                return new ReadOnlyCollection<License>(list);
            }
        }

        /// <summary>
        /// Returns all system event types.
        /// </summary>
        public ReadOnlyCollection<ISystemEventType> SystemEventTypes
        {
            get
            {
                List<ISystemEventType> list = new List<ISystemEventType>();
                // Each system event type is wrapped anew on each call and exposed through the
                // interface required by ISystemEventTypesProvider.
                foreach (SystemEventTypeInfo eventTypeInfo in _proxy.SystemEventTypes)
                {
                    list.Add(new SystemEventType(this, eventTypeInfo));
                }
                return new ReadOnlyCollection<ISystemEventType>(list);
            }
        }

        /// <summary>
        /// Returns all server options in the system.
        /// </summary>
        public ReadOnlyCollection<KeyValuePair<string, string>> ServerOptions
        {
            get
            {
                List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();

                // Duplicate keys are kept as separate pairs in server order, and no lookup by key
                // is offered here.
                foreach (ServerOption option in _proxy.ServerOptions)
                    list.Add(new KeyValuePair<string, string>(option.Key, option.Value));

                return list.AsReadOnly();
            }
        }

        /// <summary>
        /// Returns the license for the specified licenseID.
        /// </summary>
        /// <param name="licenseId">Unique id of the lincense.</param>
        /// <returns>The license connected to the licenseId.</returns>
        public License GetLicense(Guid licenseId)
        {
            // This returns the first license with a matching id, wrapped anew each call, or null
            // when none matches.
            foreach (LicenseInfo info in _proxy.Licenses)
            {
                if (info.LicenseId == licenseId)
                {
                    return new License(this, info);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the AlertType for the specified alertTypeID.
        /// </summary>
        /// <param name="alertTypeId">Unique id of the alertTypeId.</param>
        /// <returns>AlertType connected to the alertTypeID.</returns>
        public AlertType GetAlertType(Guid alertTypeId)
        {
            // This returns the first match as a new wrapper, or null. The AlertTypes array must be
            // non-null.
            foreach (AlertTypeInfo info in _proxy.AlertTypes)
            {
                if (info.AlertTypeId == alertTypeId)
                {
                    return new AlertType(this, info);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the EventType for the specified eventTypeID.
        /// </summary>
        /// <param name="eventTypeId">Unique id of the event type.</param>
        /// <returns>EventType connected to the eventTypeId.</returns>
        public EventType GetEventType(Guid eventTypeId)
        {
            foreach (EventTypeInfo info in _proxy.EventTypes)
            {
                if (info.EventTypeId == eventTypeId)
                {
                    return new EventType(this, info);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the Device for the specified deviceID.
        /// </summary>
        /// <param name="deviceId">Unique id of the deviceId.</param>
        /// <returns>Device connected to the deviceId.</returns>
        public Device GetDevice(Guid deviceId)
        {
            // The lists are searched in a fixed order: cameras, inputs, outputs, microphones,
            // speakers, metadata devices. An id present in more than one list resolves to the
            // first match, and each list up to the match is built here on first use. Hardware ids
            // are never matched, so they give null.
            if (CameraList.Contains(deviceId))
            {
                return CameraList[deviceId];
            }
            if (InputList.Contains(deviceId))
            {
                return InputList[deviceId];
            }
            if (OutputList.Contains(deviceId))
            {
                return OutputList[deviceId];
            }
            if (MicrophoneList.Contains(deviceId))
            {
                return MicrophoneList[deviceId];
            }
            if (SpeakerList.Contains(deviceId))
            {
                return SpeakerList[deviceId];
            }
            if (MetadataDeviceList.Contains(deviceId))
            {
                return MetadataDeviceList[deviceId];
            }

            return null;
        }

        /// <summary>
        /// Returns the camera for the specified cameraName
        /// </summary>
        /// <param name="cameraName">Name of the camera</param>
        /// <returns>Camera for the cameraName</returns>
        public Camera GetCamera(string cameraName)
        {
            foreach (Camera currentCamera in AllCameras)
            {
                // This is an ordinal, case-sensitive match that returns the first camera with that
                // name. A camera whose Name is null throws here.
                if (currentCamera.Name.Equals(cameraName))
                    return currentCamera;
            }
            return null;
        }

        /// <summary>
        /// Returns the camera for the specified cameraID
        /// </summary>
        /// <param name="cameraId">cameraId of the camera</param>
        /// <returns>Camera for the cameraID</returns>
        public Camera GetCamera(Guid cameraId)
        {
            // This is a linear scan over the cached cameras, returning a cached instance. A null
            // result means no camera carries that id.
            foreach (Camera camera in AllCameras)
            {
                if (camera.DeviceId == cameraId)
                    return camera;
            }
            return null;
        }

        /// <summary>
        /// Lists all cameras of specified recorder without sorting.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        public ReadOnlyCollection<Camera> GetCameras(Guid recorderId)
        {
            // These per-recorder lists hold new Camera objects built from the proxy, not the
            // cached instances returned by AllCameras or GetDevice. An unknown recorder id gives
            // an empty list.
            return new ReadOnlyCollection<Camera>(GetCamerasInternal(recorderId));
        }

        /// <summary>
        /// Lists all cameras of specified recorder, sorted with comparison method.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparison">Comparison method.</param>
        public ReadOnlyCollection<Camera> GetCameras(Guid recorderId, Comparison<Camera> comparison)
        {
            List<Camera> lst = GetCamerasInternal(recorderId);
            // List.Sort is not stable, so cameras that compare equal may come back in any order.
            lst.Sort(comparison);
            return new ReadOnlyCollection<Camera>(lst);
        }

        /// <summary>
        /// Lists all cameras of specified recorder, sorted with comparer.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparer">An object providing comparison method.</param>
        public ReadOnlyCollection<Camera> GetCameras(Guid recorderId, IComparer<Camera> comparer)
        {
            List<Camera> lst = GetCamerasInternal(recorderId);
            // A null comparer makes List.Sort use Comparer<Camera>.Default, which throws
            // InvalidOperationException unless Camera implements IComparable.
            lst.Sort(comparer);
            return new ReadOnlyCollection<Camera>(lst);
        }

        /// <summary>
        /// Retrieve specific input.
        /// </summary>
        /// <param name="inputId">ID of the input.</param>
        /// <returns></returns>
        public Input GetInput(Guid inputId)
        {
            // This is a linear scan over the cached inputs, returning the cached instance or null.
            // The same pattern applies to outputs, microphones, speakers and hardware below.
            foreach (Input input in AllInputs)
            {
                if (input.DeviceId == inputId)
                    return input;
            }
            return null;
        }

        /// <summary>
        /// Lists all inputs of specified recorder without sorting.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        public ReadOnlyCollection<Input> GetInputs(Guid recorderId)
        {
            return new ReadOnlyCollection<Input>(GetInputsInternal(recorderId));
        }

        /// <summary>
        /// Lists all inputs of specified recorder, sorted with comparison method.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparison">Comparison method.</param>
        public ReadOnlyCollection<Input> GetInputs(Guid recorderId, Comparison<Input> comparison)
        {
            List<Input> lst = GetInputsInternal(recorderId);
            lst.Sort(comparison);
            return new ReadOnlyCollection<Input>(lst);
        }

        /// <summary>
        /// Lists all inputs of specified recorder, sorted with comparer.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparer">An object providing comparison method.</param>
        public ReadOnlyCollection<Input> GetInputs(Guid recorderId, IComparer<Input> comparer)
        {
            List<Input> lst = GetInputsInternal(recorderId);
            lst.Sort(comparer);
            return new ReadOnlyCollection<Input>(lst);
        }

        /// <summary>
        /// Retrieve specific output.
        /// </summary>
        /// <param name="outputId">ID of the output.</param>
        /// <returns></returns>
        public Output GetOutput(Guid outputId)
        {
            foreach (Output output in AllOutputs)
            {
                if (output.DeviceId == outputId)
                    return output;
            }
            return null;
        }

        /// <summary>
        /// Lists all outputs of specified recorder without sorting.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        public ReadOnlyCollection<Output> GetOutputs(Guid recorderId)
        {
            return new ReadOnlyCollection<Output>(GetOutputsInternal(recorderId));
        }

        /// <summary>
        /// Lists all outputs of specified recorder, sorted with comparison method.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparison">Comparison method.</param>
        public ReadOnlyCollection<Output> GetOutputs(Guid recorderId, Comparison<Output> comparison)
        {
            List<Output> lst = GetOutputsInternal(recorderId);
            lst.Sort(comparison);
            return new ReadOnlyCollection<Output>(lst);
        }

        /// <summary>
        /// Lists all outputs of specified recorder, sorted with comparer.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparer">An object providing comparison method.</param>
        public ReadOnlyCollection<Output> GetOutputs(Guid recorderId, IComparer<Output> comparer)
        {
            List<Output> lst = GetOutputsInternal(recorderId);
            lst.Sort(comparer);
            return new ReadOnlyCollection<Output>(lst);
        }

        /// <summary>
        /// Retrieve specific microphone.
        /// </summary>
        /// <param name="microphoneId">ID of the microphone.</param>
        /// <returns></returns>
        public Microphone GetMicrophone(Guid microphoneId)
        {
            foreach (Microphone microphone in AllMicrophones)
            {
                if (microphone.DeviceId == microphoneId)
                    return microphone;
            }
            return null;
        }

        /// <summary>
        /// Lists all microphones of specified recorder without sorting.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        public ReadOnlyCollection<Microphone> GetMicrophones(Guid recorderId)
        {
            return new ReadOnlyCollection<Microphone>(GetMicrophonesInternal(recorderId));
        }

        /// <summary>
        /// Lists all microphones of specified recorder, sorted with comparison method.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparison">Comparison method.</param>
        public ReadOnlyCollection<Microphone> GetMicrophones(Guid recorderId, Comparison<Microphone> comparison)
        {
            List<Microphone> lst = GetMicrophonesInternal(recorderId);
            lst.Sort(comparison);
            return new ReadOnlyCollection<Microphone>(lst);
        }

        /// <summary>
        /// Lists all microphones of specified recorder, sorted with comparer.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparer">An object providing comparison method.</param>
        public ReadOnlyCollection<Microphone> GetMicrophones(Guid recorderId, IComparer<Microphone> comparer)
        {
            List<Microphone> lst = GetMicrophonesInternal(recorderId);
            lst.Sort(comparer);
            return new ReadOnlyCollection<Microphone>(lst);
        }

        /// <summary>
        /// Retrieve specific speaker.
        /// </summary>
        /// <param name="speakerId">ID of the speaker.</param>
        /// <returns></returns>
        public Speaker GetSpeaker(Guid speakerId)
        {
            foreach (Speaker speaker in AllSpeakers)
            {
                if (speaker.DeviceId == speakerId)
                    return speaker;
            }
            return null;
        }

        /// <summary>
        /// Lists all speakers of specified recorder without sorting.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        public ReadOnlyCollection<Speaker> GetSpeakers(Guid recorderId)
        {
            return new ReadOnlyCollection<Speaker>(GetSpeakersInternal(recorderId));
        }

        /// <summary>
        /// Lists all speakers of specified recorder, sorted with comparison method.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparison">Comparison method.</param>
        public ReadOnlyCollection<Speaker> GetSpeakers(Guid recorderId, Comparison<Speaker> comparison)
        {
            List<Speaker> lst = GetSpeakersInternal(recorderId);
            lst.Sort(comparison);
            return new ReadOnlyCollection<Speaker>(lst);
        }

        /// <summary>
        /// Lists all speakers of specified recorder, sorted with comparer.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparer">An object providing comparison method.</param>
        public ReadOnlyCollection<Speaker> GetSpeakers(Guid recorderId, IComparer<Speaker> comparer)
        {
            List<Speaker> lst = GetSpeakersInternal(recorderId);
            lst.Sort(comparer);
            return new ReadOnlyCollection<Speaker>(lst);
        }

        /// <summary>
        /// Lists all metadata devices of specified recorder without sorting.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        public ReadOnlyCollection<MetadataDevice> GetMetadataDevices(Guid recorderId)
        {
            // Metadata devices have no sorting overloads. A recorder with a null metadata array
            // gives an empty list.
            return new ReadOnlyCollection<MetadataDevice>(GetMetadataDevicesInternal(recorderId));
        }

        /// <summary>
        /// Retrieve specific hardware id.
        /// </summary>
        /// <param name="hardwareId">ID of the hardware.</param>
        /// <returns></returns>
        public Hardware GetHardware(Guid hardwareId)
        {
            foreach (Hardware hardware in AllHardwares)
            {
                if (hardware.HardwareId == hardwareId)
                    return hardware;
            }
            return null;
        }
        /// <summary>
        /// Lists all hardwares of specified recorder without sorting.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        public ReadOnlyCollection<Hardware> GetHardwares(Guid recorderId)
        {
            return new ReadOnlyCollection<Hardware>(GetHardwareInternal(recorderId));
        }

        /// <summary>
        /// Lists all hardwares of specified recorder, sorted with comparison method.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparison">Comparison method.</param>
        public ReadOnlyCollection<Hardware> GetHardwares(Guid recorderId, Comparison<Hardware> comparison)
        {
            List<Hardware> lst = GetHardwareInternal(recorderId);
            lst.Sort(comparison);
            return new ReadOnlyCollection<Hardware>(lst);
        }

        /// <summary>
        /// Lists all hardwares of specified recorder, sorted with comparer.
        /// </summary>
        /// <param name="recorderId">ID of the recorder.</param>
        /// <param name="comparer">An object providing comparison method.</param>
        public ReadOnlyCollection<Hardware> GetHardwares(Guid recorderId, IComparer<Hardware> comparer)
        {
            List<Hardware> lst = GetHardwareInternal(recorderId);
            lst.Sort(comparer);
            return new ReadOnlyCollection<Hardware>(lst);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="proxy">Raw configuration info.</param>
        public ServerConfiguration(ConfigurationInfo proxy)
        {
            // The proxy is kept by reference and not copied or checked. A null proxy fails on
            // first use of any getter, not here.
            _proxy = proxy;
        }

        /// <summary>
        /// Returns the configuration of a specific recorder.
        /// </summary>
        /// <param name="recorderId">ID of requested recorder.</param>
        /// <returns>Recorder configuration, or null if the specified recorder is not present.</returns>
        public Recorder GetRecorder(Guid recorderId)
        {
            // A null recorder array throws here unless Recorders has already replaced it with an
            // empty one. Only the first recorder with a matching id is returned.
            foreach (RecorderInfo recorderInfoLocal in _proxy.Recorders)
            {
                if (recorderInfoLocal.RecorderId == recorderId)
                {
                    return new Recorder(this, recorderInfoLocal);
                }
            }
            return null;
        }

        private List<Camera> GetCamerasInternal(Guid recorderId)
        {
            List<Camera> lst = new List<Camera>();

            // Every recorder with a matching id contributes its cameras, so duplicate recorder ids
            // would merge their devices into one list.
            foreach (RecorderInfo recInfo in _proxy.Recorders)
            {
                if (recInfo.RecorderId == recorderId)
                {
                    foreach (CameraInfo camInfo in recInfo.Cameras)
                    {
                        Camera camera = new Camera(this, camInfo);
                        lst.Add(camera);
                    }
                }
            }

            return lst;
        }

        private List<Input> GetInputsInternal(Guid recorderId)
        {
            List<Input> lst = new List<Input>();

            foreach (RecorderInfo recInfo in _proxy.Recorders)
            {
                if (recInfo.RecorderId == recorderId)
                {
                    foreach (InputInfo inputInfo in recInfo.Inputs)
                    {
                        Input input = new Input(this, inputInfo);
                        lst.Add(input);
                    }
                }
            }

            return lst;
        }

        private List<Output> GetOutputsInternal(Guid recorderId)
        {
            List<Output> lst = new List<Output>();

            foreach (RecorderInfo recInfo in _proxy.Recorders)
            {
                if (recInfo.RecorderId == recorderId)
                {
                    foreach (OutputInfo outputInfo in recInfo.Outputs)
                    {
                        Output output = new Output(this, outputInfo);
                        lst.Add(output);
                    }
                }
            }

            return lst;
        }

        private List<Microphone> GetMicrophonesInternal(Guid recorderId)
        {
            List<Microphone> lst = new List<Microphone>();

            foreach (RecorderInfo recInfo in _proxy.Recorders)
            {
                if (recInfo.RecorderId == recorderId)
                {
                    foreach (MicrophoneInfo microphoneInfo in recInfo.Microphones)
                    {
                        Microphone microphone = new Microphone(this, microphoneInfo);
                        lst.Add(microphone);
                    }
                }
            }

            return lst;
        }

        private List<Speaker> GetSpeakersInternal(Guid recorderId)
        {
            List<Speaker> lst = new List<Speaker>();

            foreach (RecorderInfo recInfo in _proxy.Recorders)
            {
                if (recInfo.RecorderId == recorderId)
                {
                    foreach (SpeakerInfo speakerInfo in recInfo.Speakers)
                    {
                        Speaker speaker = new Speaker(this, speakerInfo);
                        lst.Add(speaker);
                    }
                }
            }

            return lst;
        }

        private List<MetadataDevice> GetMetadataDevicesInternal(Guid recorderId)
        {
            List<MetadataDevice> lst = new List<MetadataDevice>();

            foreach (RecorderInfo recInfo in _proxy.Recorders)
            {
                // The null check on MetadataDevices matches the cached list. The other
                // per-recorder helpers assume their arrays are non-null.
                if (recInfo.RecorderId == recorderId && recInfo.MetadataDevices != null)
                {
                    foreach (MetadataDeviceInfo metadataDevice in recInfo.MetadataDevices)
                    {
                        MetadataDevice m = new MetadataDevice(this, metadataDevice);
                        lst.Add(m);
                    }
                }
            }

            return lst;
        }

        private List<Hardware> GetHardwareInternal(Guid recorderId)
        {
            List<Hardware> lst = new List<Hardware>();

            foreach (RecorderInfo recInfo in _proxy.Recorders)
            {
                if (recInfo.RecorderId == recorderId)
                {
                    // The hardware of all recorders with a matching id is collected, and a null
                    // Hardware array throws.
                    foreach (HardwareInfo hardware in recInfo.Hardware)
                    {
                        Hardware h = new Hardware(this, hardware);
                        lst.Add(h);
                    }
                }
            }

            return lst;
        }
    }

    /// <summary>
    /// Represents the application security configuration.
    /// </summary>
    public sealed class ApplicationSecurity : ConfigurationItem
    {
        private ApplicationSecurityInfo _applicationSecurityInfo;

        /// <summary>
        /// Returns the SmartClientSecurity configuration belonging to the ApplicationSecurity class.
        /// </summary>
        public SmartClientSecurity SmartClientSecurity
        {
            get
            {
                // A new SmartClientSecurity is built on each access and shares this item's
                // ServerConfig. A null SmartClientSecurity info only fails later, when one of its
                // flags is read.
                return new SmartClientSecurity(this.ServerConfig, _applicationSecurityInfo.SmartClientSecurity);
            }
        }
        internal ApplicationSecurity(ServerConfiguration serverConfiguration, ApplicationSecurityInfo applicationSecurityInfo) :
            base(serverConfiguration)
        {
            _applicationSecurityInfo = applicationSecurityInfo;
        }

    }

    /// <summary>
    /// Represents the SmartClient security configuration.
    /// </summary>
    public sealed class SmartClientSecurity : ConfigurationItem
    {
        private SmartClientSecurityInfo _smartClientSecurityInfo;

        /// <summary>
        /// Returns the SmartClientLive of the SmartClientSecurity class.
        /// </summary>
        public bool SmartClientLive
        {
            get
            {
                // These flags are read straight from the server info on each access, with no
                // defaulting.
                return _smartClientSecurityInfo.SmartClientLive;
            }
        }
        /// <summary>
        /// Returns the SmartClientBrowse of the SmartClientSecurity class.
        /// </summary>
        public bool SmartClientBrowse
        {
            get { return _smartClientSecurityInfo.SmartClientBrowse; }
        }
        /// <summary>
        /// Returns the SmartClientSetup of the SmartClientSecurity class.
        /// </summary>
        public bool SmartClientSetup
        {
            get { return _smartClientSecurityInfo.SmartClientSetup; }
        }
        internal SmartClientSecurity(ServerConfiguration serverConfiguration, SmartClientSecurityInfo smartClientSecurityInfo) :
            base(serverConfiguration)
        {
            _smartClientSecurityInfo = smartClientSecurityInfo;
        }
    }


    /// <summary>
    /// Represents a license.
    /// </summary>
    public sealed class License : ConfigurationItem
    {
        private LicenseInfo _licenseInfo;


        /// <summary>
        /// Returns the unique licenseId of the License class
        /// </summary>
        public Guid LicenseId
        {
            get { return _licenseInfo.LicenseId; }
        }

        /// <summary>
        /// Returns the data of the License class
        /// </summary>
        public string Data
        {
            // This returns the license data exactly as the server supplied it.
            get { return _licenseInfo.Data; }
        }

        internal License(ServerConfiguration serverConfiguration, LicenseInfo licenseInfo) :
            base(serverConfiguration)
        {
            _licenseInfo = licenseInfo;
        }

    }

    /// <summary>
    /// Represents a mapping between primary camera and other types of device.
    /// </summary>
    public sealed class DeviceMapping : ConfigurationItem
    {
        private DeviceMappingInfo _deviceMappingInfo;

        /// <summary>
        /// Lists primary device.
        /// </summary>
        public Device DeviceA
        {
            get
            {
                // This resolves the device on every access rather than storing it. It returns null
                // when the id is unknown or belongs to hardware, which happens only for mappings
                // not built through AllDeviceMappings.
                return ServerConfig.GetDevice(_deviceMappingInfo.DeviceA);
            }
        }
        /// <summary>
        /// Lists other devices.
        /// </summary>
        public Device DeviceB
        {
            get
            {
                return ServerConfig.GetDevice(_deviceMappingInfo.DeviceB);
            }
        }

        internal DeviceMapping(ServerConfiguration serverConfiguration, DeviceMappingInfo deviceMappingInfo) :
            base(serverConfiguration)
        {
            _deviceMappingInfo = deviceMappingInfo;
        }
    }

}
