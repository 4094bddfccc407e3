using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Proxy.RecorderServices;
using Net = VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A recording server of a management server's configuration: its devices, built from the recorder
    /// information of the configuration, and the commands of its devices, sent to the recorder's command
    /// service (RecorderCommandService.asmx under its web server address) with the system's token.
    /// Commands that take throwException log a failure and give the default result when it is false.
    /// </summary>
    internal class Recorder : IRecorder
    {
        private readonly ISystemInfo _systemInfo;
        private readonly Uri _webServerUri;
        private RecorderCommandServiceSoapClient _client;

        internal Recorder(ISystemInfo systemInfo, IRecorderInfo recorderInfo)
        {
            _systemInfo = systemInfo;
            Guid = recorderInfo.RecorderId;
            Name = recorderInfo.Name;
            LastModified = recorderInfo.LastModified;
            _webServerUri = new Uri(recorderInfo.WebServerUri);
            HostName = _webServerUri.Host;
            XmlEncoding = recorderInfo.XmlEncoding ?? string.Empty;
            Port = _webServerUri.Port;
            ServerId = new ServerId(ServerId.CorporateRecordingServerType, _webServerUri.Scheme, HostName, Port, Guid) { UserContext = systemInfo.UserContext };

            Cameras = new CameraCollection(systemInfo, this, recorderInfo);
            Microphones = new MicrophoneCollection();
            foreach (IMicrophoneInfo microphoneInfo in recorderInfo.Microphones ?? new IMicrophoneInfo[0])
                Microphones.Add(new MicrophoneOnServer(systemInfo, this, microphoneInfo));
            Speakers = new SpeakerCollection(systemInfo, this, recorderInfo);
            OutputDevices = new OutputDeviceCollection(systemInfo, this, recorderInfo);
            Events = new UserDefinedEventCollection(systemInfo, this, recorderInfo);
            MatrixMonitors = new MatrixMonitorCollection();
            MetadataDevices = new Dictionary<Guid, IMetadataDevice>();
            foreach (IMetadataDeviceInfo metadataDeviceInfo in recorderInfo.MetadataDevices ?? new IMetadataDeviceInfo[0])
                MetadataDevices[metadataDeviceInfo.DeviceId] = new MetadataDeviceOnServer(systemInfo, this, metadataDeviceInfo);
            Hardware = new Dictionary<Guid, IHardwareInfo>();
            foreach (IHardwareInfo hardwareInfo in recorderInfo.Hardware ?? new IHardwareInfo[0])
                Hardware[hardwareInfo.HardwareId] = hardwareInfo;
        }

        public Guid Guid { get; }
        public ServerId ServerId { get; }
        public string Name { get; }
        public string HostName { get; }
        public int Port { get; }
        public Uri WebServerUri => _webServerUri;
        public string XmlEncoding { get; }
        public DateTime LastModified { get; }
        public object LockObject { get; } = new object();

        public CameraCollection Cameras { get; }
        public MicrophoneCollection Microphones { get; }
        public SpeakerCollection Speakers { get; }
        public OutputDeviceCollection OutputDevices { get; }
        public Dictionary<Guid, IMetadataDevice> MetadataDevices { get; }
        public MatrixMonitorCollection MatrixMonitors { get; }
        public UserDefinedEventCollection Events { get; }
        public Dictionary<Guid, IHardwareInfo> Hardware { get; }

        private string Token => _systemInfo.Token;

        /// <summary>
        /// The client of the recorder's command service, made on first use.
        /// </summary>
        private RecorderCommandServiceSoapClient Client
        {
            get
            {
                lock (LockObject)
                {
                    if (_client == null || _client.State == CommunicationState.Faulted)
                    {
                        var binding = new BasicHttpBinding(_webServerUri.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
                        {
                            MaxReceivedMessageSize = int.MaxValue
                        };
                        _client = new RecorderCommandServiceSoapClient(binding,
                            new EndpointAddress(new Uri(_webServerUri, "RecorderCommandService/RecorderCommandService.asmx")));
                    }
                    return _client;
                }
            }
        }

        private T Call<T>(string where, bool throwException, Func<RecorderCommandServiceSoapClient, T> call)
        {
            try
            {
                return call(Client);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "Recorder." + where, ex.Message, ex);
                if (throwException)
                    throw;
                return default(T);
            }
        }

        private void Call(string where, bool throwException, Action<RecorderCommandServiceSoapClient> call)
        {
            Call<object>(where, throwException, client =>
            {
                call(client);
                return null;
            });
        }

        private static Net.TimeDuration Duration(TimeSpan timeSpan)
        {
            return new Net.TimeDuration { MicroSeconds = timeSpan.Ticks / 10 };
        }

        private static Net.PTZArgs ToService(PTZArgs ptzArgs)
        {
            return new Net.PTZArgs
            {
                movement = ptzArgs.Movement.Select(p => new Net.PTZPairDouble { name = p.Key, value = p.Value }).ToArray(),
                speed = ptzArgs.Speed.Select(p => new Net.PTZPairDouble { name = p.Key, value = p.Value }).ToArray(),
                automatic = ptzArgs.Automatic.Select(p => new Net.PTZPairBoolean { name = p.Key, value = p.Value }).ToArray(),
                Normalized = ptzArgs.Normalized
            };
        }

        private static PTZArgs FromService(Net.PTZArgs serviceArgs)
        {
            if (serviceArgs == null)
                return null;
            var ptzArgs = new PTZArgs { Normalized = serviceArgs.Normalized };
            foreach (var pair in serviceArgs.movement ?? new Net.PTZPairDouble[0])
                ptzArgs.Movement[pair.name] = pair.value;
            foreach (var pair in serviceArgs.speed ?? new Net.PTZPairDouble[0])
                ptzArgs.Speed[pair.name] = pair.value;
            foreach (var pair in serviceArgs.automatic ?? new Net.PTZPairBoolean[0])
                ptzArgs.Automatic[pair.name] = pair.value;
            return ptzArgs;
        }

        private static Tuple<DateTime, string> Jpeg(Net.JPEGData data)
        {
            return data?.Data == null ? null : Tuple.Create(data.Time, Convert.ToBase64String(data.Data));
        }

        public Net.SequenceType[] GetSequenceTypes(Guid deviceId)
        {
            return Client.SequencesGetTypes(Token, deviceId);
        }

        public SequenceCollection GetSequenceAtTimeMinutes(Guid deviceId, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid sequenceType)
        {
            var sequences = new SequenceCollection();
            sequences.CreateSequenceCollection(Client.SequencesGetAroundWithSpan(Token, deviceId, sequenceType, centerTime,
                Duration(maxTimeBefore), maxCountBefore, Duration(maxTimeAfter), maxCountAfter));
            return sequences;
        }

        public TimeLineInformationCollection GetTimeLineInformation(Guid deviceId, Guid[] timeLineTypes, DateTime beginTime, int intervalSeconds, int count)
        {
            var timeLineInformation = new TimeLineInformationCollection();
            timeLineInformation.CreateTimeLineInformationCollection(Client.TimeLineInformationGet(Token, deviceId, timeLineTypes, beginTime,
                Duration(TimeSpan.FromSeconds(intervalSeconds)), count));
            return timeLineInformation;
        }

        public Tuple<DateTime, string> GetLiveJpeg(Guid cameraId, int width, int height)
        {
            return Jpeg(Client.JPEGGetLive(Token, cameraId, width, height));
        }

        public Tuple<DateTime, string> GetJpeg(Guid cameraId, DateTime atTimeStamp)
        {
            return Jpeg(Client.JPEGGetAt(Token, cameraId, atTimeStamp));
        }

        /// <summary>
        /// The recorder's command service has no auxiliary-output command.
        /// </summary>
        public void CameraPtzAuxOn(ICamera camera, int auxNumber, bool throwException)
        {
            if (throwException)
                throw new NotSupportedException("The recording server's command service has no PTZ auxiliary command");
        }

        public void CameraPtzAuxOff(ICamera camera, int auxNumber, bool throwException)
        {
            CameraPtzAuxOn(camera, auxNumber, throwException);
        }

        public void CameraPtzMoveStart(Guid cameraId, PTZArgs ptzArgs, bool throwException)
        {
            Call(nameof(CameraPtzMoveStart), throwException, client => client.PTZMoveStart(Token, cameraId, ToService(ptzArgs)));
        }

        public void CameraPtzMoveActionAbsolute(ICamera camera, PTZArgs ptzArgs, bool throwException)
        {
            Call(nameof(CameraPtzMoveActionAbsolute), throwException, client => client.PTZMoveAbsolute(Token, camera.Guid, ToService(ptzArgs)));
        }

        public PTZArgs PtzGetAbsolutePosition(ICamera camera, bool throwException)
        {
            return FromService(Call(nameof(PtzGetAbsolutePosition), throwException, client => client.PTZGetAbsolutePosition(Token, camera.Guid)));
        }

        public void MoveToPreset(string cameraId, string presetId, bool throwException)
        {
            Call(nameof(MoveToPreset), throwException, client => client.PresetMoveTo(Token, new Guid(cameraId), presetId));
        }

        public void ReservePTZ(Guid cameraId, bool reserve, bool throwException)
        {
            if (reserve)
                Call(nameof(ReservePTZ), throwException, client => client.PTZReserveSession(Token, cameraId));
            else
                Call(nameof(ReservePTZ), throwException, client => client.PTZReleaseSession(Token, cameraId));
        }

        public void ExtendPTZ(Guid cameraId, bool throwException)
        {
            Call(nameof(ExtendPTZ), throwException, client => client.PTZExtendedManualSession(Token, cameraId));
        }

        public PtzSessionInfo GetPTZSessionInfo(Guid cameraId, bool throwException)
        {
            var sessionInfo = Call(nameof(GetPTZSessionInfo), throwException, client => client.PTZGetSessionInfo(Token, cameraId));
            return sessionInfo == null ? null : new PtzSessionInfo(sessionInfo);
        }

        public void PTZActivatePatrollingSchema(Guid cameraId, Guid patrollingSchemaId, bool throwException)
        {
            Call(nameof(PTZActivatePatrollingSchema), throwException, client => client.PTZActivatePatrollingSchema(Token, cameraId, patrollingSchemaId));
        }

        public void PTZDeactivatePatrollingSchema(Guid cameraId, Guid patrollingSchemaId, bool throwException)
        {
            Call(nameof(PTZDeactivatePatrollingSchema), throwException, client => client.PTZDeactivatePatrollingSchema(Token, cameraId, patrollingSchemaId));
        }

        public string DriverCommandWithResponse(Guid deviceId, string command, string parameter, bool throwException)
        {
            return Call(nameof(DriverCommandWithResponse), throwException, client => client.SendDriverCommandWithResponse(Token, deviceId, command, parameter));
        }

        public void OutputActivate(string outputId, bool throwException)
        {
            Call(nameof(OutputActivate), throwException, client => client.OutputActivate(Token, new Guid(outputId)));
        }

        public void OutputDeactive(string outputId, bool throwException)
        {
            Call(nameof(OutputDeactive), throwException, client => client.OutputDeactivate(Token, new Guid(outputId)));
        }

        public IOState OutputGetState(string outputId, bool throwException)
        {
            return (IOState)Call(nameof(OutputGetState), throwException, client => client.OutputGetState(Token, new Guid(outputId)));
        }

        /// <summary>
        /// Triggers the output for a duration in milliseconds.
        /// </summary>
        public void OuputTrigger(string outputId, int duration, bool throwException)
        {
            Call(nameof(OuputTrigger), throwException, client => client.OutputTrigger(Token, new Guid(outputId), Duration(TimeSpan.FromMilliseconds(duration))));
        }

        public Task<Net.MulticastInfo[]> AsyncMulticastStart(List<Guid> deviceIds, Net.ClientCapabilities clientCapabilities)
        {
            return Client.MulticastStartAsync(Token, deviceIds.ToArray(), clientCapabilities);
        }

        public Task AsyncMulticastStop(List<Guid> sessionIds)
        {
            return Client.MulticastStopAsync(Token, sessionIds.ToArray());
        }

        public Task AsyncMulticastContinue(Guid[] sessionIds)
        {
            return Client.MulticastContinueAsync(Token, sessionIds);
        }
    }
}
