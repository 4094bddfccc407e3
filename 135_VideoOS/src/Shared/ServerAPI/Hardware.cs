/*
 * Presents one hardware unit from the server configuration. Its fields come from the wrapped
 * IHardwareInfo, and related objects are resolved through the IServerConfiguration given to the
 * constructor. The hardware stores only ids, and the recorder and each device are looked up on
 * every property access. Results therefore follow the configuration's current contents, and
 * nothing is cached. Device collections are rebuilt each time by walking DeviceIds in order and
 * asking the configuration for the object of the requested kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Hardware and the devices installed in it
    /// </summary>
    public class Hardware : ConfigurationItem
    {
        /// <summary>
        /// Raw hardware description; every id used for lookups below comes from it.
        /// </summary>
        private IHardwareInfo _hardwareInfo;

        /// <summary>
        /// Maintained for backward-compatibility:
        /// Access to hardware type information
        /// </summary>
        public IHardwareInfo HardwareInfo
        {
            get { return _hardwareInfo; }
        }

        /// <summary>
        /// Can be used as a key, and to retrieve the hardware from ServerConfig.
        /// </summary>
        public virtual Guid HardwareId
        {
            get { return _hardwareInfo.HardwareId; }
        }

        /// <summary>
        /// Indicates whether the hardware is interconnected
        /// </summary>
        public bool Interconnected
        {
            get { return _hardwareInfo.Interconnected; }
        }

        /// <summary>
        /// The name of the hardware
        /// </summary>
        public string Name
        {
            get { return _hardwareInfo.Name; }
        }

        /// <summary>
        /// A longer description of the name
        /// </summary>
        public string Description
        {
            get { return _hardwareInfo.Description; }
        }

        /// <summary>
        /// The Recorder the hardware belongs to
        /// </summary>
        public Recorder Recorder
        {
            get {
                // Resolved by id on each read instead of being stored, so a recorder replaced in
                // the configuration is picked up. Whatever GetRecorder returns for the id is
                // passed on unchanged.
                return ServerConfig.GetRecorder(_hardwareInfo.RecorderId);
            }
        }

        /// <summary>
        /// The Uri of the hardware
        /// </summary>
        public string Uri
        {
            get { return _hardwareInfo.Uri; }
        }

        #region Support the hierarcy of Hardware/Device/Camera

        /// <summary>
        /// Access to the Devices installed in the Hardware
        /// </summary>
        public ReadOnlyCollection<Device> Devices
        {
            get
            {
                List<Device> devices = new List<Device>();
                // Adds every lookup result without a null check. The list therefore always has
                // exactly one entry per DeviceIds element, in the same order, including results
                // for ids GetDevice cannot resolve.
                foreach (Guid deviceId in _hardwareInfo.DeviceIds)
                {
                    Device d = ServerConfig.GetDevice(deviceId);
                    devices.Add(d);
                }
                return new ReadOnlyCollection<Device>(devices);
            }
        }

        /// <summary>
        /// Access to the Camera devices installed in the Hardware
        /// </summary>
        public ReadOnlyCollection<Camera> Cameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                // Each id is offered to the camera lookup, and ids for which GetCamera returns
                // null are skipped, so the list can be shorter than DeviceIds. Example: with ids
                // [a, b, c] where only a and c resolve, the result holds those two, in that order.
                foreach (Guid deviceId in _hardwareInfo.DeviceIds)
                {
                    Camera c = ServerConfig.GetCamera(deviceId);
                    if (c != null)
                        cameras.Add(c);
                }
                // Returns a new read-only wrapper over a new local list on every access. Callers
                // cannot modify it, and it does not follow later configuration changes.
                return new ReadOnlyCollection<Camera>(cameras);
            }
        }

        /// <summary>
        /// Access to the Speaker devices installed in the Hardware
        /// </summary>
        public ReadOnlyCollection<Speaker> Speakers
        {
            get
            {
                List<Speaker> speakers = new List<Speaker>();
                // The speaker, microphone, input, output and metadata lists follow the Cameras
                // pattern, each with its own typed lookup. Each makes one full pass over DeviceIds
                // per access.
                foreach (Guid deviceId in _hardwareInfo.DeviceIds)
                {
                    Speaker c = ServerConfig.GetSpeaker(deviceId);
                    if (c != null)
                        speakers.Add(c);
                }
                return new ReadOnlyCollection<Speaker>(speakers);
            }
        }

        /// <summary>
        /// Access to the Microphone devices installed in the Hardware
        /// </summary>
        public ReadOnlyCollection<Microphone> Microphones
        {
            get
            {
                List<Microphone> microphones = new List<Microphone>();
                foreach (Guid deviceId in _hardwareInfo.DeviceIds)
                {
                    Microphone c = ServerConfig.GetMicrophone(deviceId);
                    if (c != null)
                        microphones.Add(c);
                }
                return new ReadOnlyCollection<Microphone>(microphones);
            }
        }

        /// <summary>
        /// Access to the Input devices installed in the Hardware
        /// </summary>
        public ReadOnlyCollection<Input> Input
        {
            get
            {
                List<Input> inputs = new List<Input>();
                foreach (Guid deviceId in _hardwareInfo.DeviceIds)
                {
                    Input c = ServerConfig.GetInput(deviceId);
                    if (c != null)
                        inputs.Add(c);
                }
                return new ReadOnlyCollection<Input>(inputs);
            }
        }

        /// <summary>
        /// Access to the Output devices installed in the Hardware
        /// </summary>
        public ReadOnlyCollection<Output> Output
        {
            get
            {
                List<Output> outputs = new List<Output>();
                foreach (Guid deviceId in _hardwareInfo.DeviceIds)
                {
                    Output c = ServerConfig.GetOutput(deviceId);
                    if (c != null)
                        outputs.Add(c);
                }
                return new ReadOnlyCollection<Output>(outputs);
            }
        }

        /// <summary>
        /// Access to the MetadataDevice devices installed in the Hardware
        /// </summary>
        public ReadOnlyCollection<MetadataDevice> MetadataDevice
        {
            get
            {
                List<MetadataDevice> metadataDevice = new List<MetadataDevice>();
                foreach (Guid deviceId in _hardwareInfo.DeviceIds)
                {
                    MetadataDevice c = ServerConfig.GetMetadataDevice(deviceId);
                    if (c != null)
                        metadataDevice.Add(c);
                }
                return new ReadOnlyCollection<MetadataDevice>(metadataDevice);
            }
        }

        #endregion

        /// <summary>
        /// Check if a deviceId is one of the devices in the Hardware
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns>true - device belongs to the Hardware</returns>
        public bool Contains(Guid deviceId)
        {
            // Linear scan comparing ids with Guid equality that stops at the first match; an empty
            // DeviceIds list gives false. It uses only the stored ids, so no configuration lookup
            // is made.
            foreach (Guid d in _hardwareInfo.DeviceIds)
                if (deviceId.Equals(d)) return true;
            return false;
        }

        public Hardware(IServerConfiguration serverConfiguration, IHardwareInfo hardwareInfo)
        {
            // ServerConfig is set here because Recorder and every device list call through it.
            // Neither argument is checked for null.
            _hardwareInfo = hardwareInfo;
            ServerConfig = serverConfiguration;
        }
    }
}
