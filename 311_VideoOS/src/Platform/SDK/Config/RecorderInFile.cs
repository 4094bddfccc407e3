/*
 * Stands in as the single recorder of a file-based system, so code written against IRecorder also
 * works for exported material. Its device collections are the owning system's own, looked up live.
 * Per-device calls are routed back to the device found by id through FindDevice. Commands that
 * need a running server go through NotSupported, which either throws or returns the type's default
 * according to the caller's flag. Live and stored JPEG requests always throw, and multicast calls
 * finish at once with empty results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform.SDK.Interface;
using Net = VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// The one recorder that holds the devices of an exported database, bank or project file: its devices
    /// are those of the file's system, and their sequences are read from the devices themselves. A file has
    /// no live images, PTZ, outputs or multicast: those commands are not supported (they throw where the
    /// caller asks for exceptions, and give the default result otherwise).
    /// </summary>
    internal class RecorderInFile : IRecorder
    {
        private readonly ISystemInfo _systemInfo;

        internal RecorderInFile(ISystemInfo systemInfo, string name, Guid guid, ServerId serverId)
        {
            _systemInfo = systemInfo;
            Name = name;
            Guid = guid;
            ServerId = serverId;
        }

        public Guid Guid { get; }
        public ServerId ServerId { get; }
        public string Name { get; }
        /// <summary>
        /// Host and port come from the ServerId given at construction.
        /// </summary>
        public string HostName => ServerId.ServerHostname;
        public int Port => ServerId.Serverport;
        // A file's devices are reached through no web server and in no given XML encoding.
        public Uri WebServerUri => null;
        public string XmlEncoding => string.Empty;
        /// <summary>
        /// MinValue never exceeds a system's LastHardwareUpdate, so this recorder never moves it
        /// forward.
        /// </summary>
        public DateTime LastModified => DateTime.MinValue;
        public object LockObject { get; } = new object();

        /// <summary>
        /// These return the system's collection objects themselves, so devices added to the system
        /// appear here too.
        /// </summary>
        public CameraCollection Cameras => _systemInfo.Cameras;
        public MicrophoneCollection Microphones => _systemInfo.Microphones;
        public SpeakerCollection Speakers => _systemInfo.Speakers;
        public OutputDeviceCollection OutputDevices => _systemInfo.OutputDevices;
        /// <summary>
        /// A fresh copy is made on each read, so changes to the returned dictionary do not reach
        /// the system's.
        /// </summary>
        public Dictionary<Guid, IMetadataDevice> MetadataDevices => new Dictionary<Guid, IMetadataDevice>(_systemInfo.MetadataDevices);
        public MatrixMonitorCollection MatrixMonitors => _systemInfo.MatrixMonitors;
        public UserDefinedEventCollection Events => _systemInfo.Events;
        /// <summary>
        /// Starts empty, and nothing in this class fills it.
        /// </summary>
        public Dictionary<Guid, IHardwareInfo> Hardware { get; } = new Dictionary<Guid, IHardwareInfo>();

        /// <summary>
        /// Searches cameras, then microphones, then speakers, then metadata devices, and returns
        /// null when no collection holds the id. An id present in two collections resolves to the
        /// first in that order.
        /// </summary>
        private IStreamDevice FindDevice(Guid deviceId)
        {
            if (_systemInfo.Cameras.ContainsKey(deviceId))
                return _systemInfo.Cameras[deviceId];
            if (_systemInfo.Microphones.ContainsKey(deviceId))
                return _systemInfo.Microphones[deviceId];
            if (_systemInfo.Speakers.ContainsKey(deviceId))
                return _systemInfo.Speakers[deviceId];
            IMetadataDevice metadataDevice;
            return _systemInfo.MetadataDevices.TryGetValue(deviceId, out metadataDevice) ? metadataDevice : null;
        }

        /// <summary>
        /// Example: NotSupported&lt;PTZArgs&gt;("PTZ", false) returns null, while a true flag
        /// throws NotSupportedException with the message "PTZ is not supported on the devices of a
        /// file". Void commands use object as T and discard the result.
        /// </summary>
        private static T NotSupported<T>(string command, bool throwException)
        {
            if (throwException)
                throw new NotSupportedException(command + " is not supported on the devices of a file");
            return default(T);
        }

        public Net.SequenceType[] GetSequenceTypes(Guid deviceId)
        {
            // Null when no device has this id.
            return FindDevice(deviceId)?.GetSequenceTypes();
        }

        public SequenceCollection GetSequenceAtTimeMinutes(Guid deviceId, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid sequenceType)
        {
            // An unknown device, or a device that returns null, gives an empty collection instead
            // of null.
            return FindDevice(deviceId)?.GetSequenceAtTimeMinutes(centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, sequenceType) ?? new SequenceCollection();
        }

        /// <summary>
        /// A file keeps no time line information.
        /// </summary>
        public TimeLineInformationCollection GetTimeLineInformation(Guid deviceId, Guid[] timeLineTypes, DateTime beginTime, int intervalSeconds, int count)
        {
            // Always empty, whatever device, types or range are asked for.
            return new TimeLineInformationCollection();
        }

        /// <summary>
        /// Both JPEG calls pass true, so they throw whatever the caller wants.
        /// </summary>
        public Tuple<DateTime, string> GetLiveJpeg(Guid cameraId, int width, int height) => NotSupported<Tuple<DateTime, string>>("A live image", true);
        public Tuple<DateTime, string> GetJpeg(Guid cameraId, DateTime atTimeStamp) => NotSupported<Tuple<DateTime, string>>("An image from the recorder", true);
        /// <summary>
        /// The PTZ, driver and output commands honour throwException: a false flag turns them into
        /// silent no-ops or default results.
        /// </summary>
        public void CameraPtzAuxOn(ICamera camera, int auxNumber, bool throwException) => NotSupported<object>("PTZ", throwException);
        public void CameraPtzAuxOff(ICamera camera, int auxNumber, bool throwException) => NotSupported<object>("PTZ", throwException);
        public void CameraPtzMoveStart(Guid cameraId, PTZArgs ptzArgs, bool throwException) => NotSupported<object>("PTZ", throwException);
        public void CameraPtzMoveActionAbsolute(ICamera camera, PTZArgs ptzArgs, bool throwException) => NotSupported<object>("PTZ", throwException);
        public PTZArgs PtzGetAbsolutePosition(ICamera camera, bool throwException) => NotSupported<PTZArgs>("PTZ", throwException);
        public void MoveToPreset(string cameraId, string presetId, bool throwException) => NotSupported<object>("PTZ", throwException);
        public void ReservePTZ(Guid cameraId, bool reserve, bool throwException) => NotSupported<object>("PTZ", throwException);
        public void ExtendPTZ(Guid cameraId, bool throwException) => NotSupported<object>("PTZ", throwException);
        public PtzSessionInfo GetPTZSessionInfo(Guid cameraId, bool throwException) => NotSupported<PtzSessionInfo>("PTZ", throwException);
        public void PTZActivatePatrollingSchema(Guid cameraId, Guid patrollingSchemaId, bool throwException) => NotSupported<object>("PTZ", throwException);
        public void PTZDeactivatePatrollingSchema(Guid cameraId, Guid patrollingSchemaId, bool throwException) => NotSupported<object>("PTZ", throwException);
        public string DriverCommandWithResponse(Guid deviceId, string command, string parameter, bool throwException) => NotSupported<string>("A driver command", throwException);
        public void OutputActivate(string outputId, bool throwException) => NotSupported<object>("An output", throwException);
        public void OutputDeactive(string outputId, bool throwException) => NotSupported<object>("An output", throwException);
        public IOState OutputGetState(string outputId, bool throwException) => NotSupported<IOState>("An output", throwException);
        public void OuputTrigger(string outputId, int duration, bool throwException) => NotSupported<object>("An output", throwException);
        /// <summary>
        /// Multicast start yields an empty array, and stop and continue complete at once, without
        /// throwing.
        /// </summary>
        public Task<Net.MulticastInfo[]> AsyncMulticastStart(List<Guid> deviceIds, Net.ClientCapabilities clientCapabilities) => Task.FromResult(new Net.MulticastInfo[0]);
        public Task AsyncMulticastStop(List<Guid> sessionIds) => Task.FromResult(0);
        public Task AsyncMulticastContinue(Guid[] sessionIds) => Task.FromResult(0);
    }
}
