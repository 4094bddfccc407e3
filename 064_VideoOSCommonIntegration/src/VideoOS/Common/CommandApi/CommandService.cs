using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.Common.Proxy.Recorder.Status;
using VideoOS.Common.Proxy.Recorder.Status2;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Shared.ServerAPI;
using PTZArgs = VideoOS.Common.Integration.Drivers.PTZArgs;
using PTZPairDouble = VideoOS.Common.Integration.Drivers.PTZPairDouble;
using PTZPairBoolean = VideoOS.Common.Integration.Drivers.PTZPairBoolean;
using IOState = VideoOS.Common.Integration.Drivers.IOState;
using TimeDuration = VideoOS.WebService.Common.ServerCommandService.TimeDuration;


namespace VideoOS.Common.CommandApi
{
    ///<summary>A specific MeltaLio installation, management server, to execute commands on</summary>
    [DebuggerDisplay("CommandAPI: {Hostname}, instance: {ClassInstance}")]
    public class CommandService
    {

        #region Private fields

        // Lightweight wrapper for recording server proxies with async state
        private class AsyncStateRecorder
        {
            public RecorderCommandService RecorderService;
            public object AsyncStateCaller;
            public AsyncStateRecorder(RecorderCommandService recorderService, object asyncStateCaller)
            {
                RecorderService = recorderService;
                AsyncStateCaller = asyncStateCaller;
            }
        }

        // Lightweight wrapper for server service proxies with async state
        private class AsyncStateServer
        {
            public IServerCommandService ServerService;
            public object AsyncStateCaller;
            public AsyncStateServer(IServerCommandService serverService, object asyncStateCaller)
            {
                ServerService = serverService;
                AsyncStateCaller = asyncStateCaller;
            }
        }

        private IServerCommandServiceProxy _serverService;
        private ConfigurationInfo _configurationInfo;
        private Timer _tokenExpireTimer;
        private object _configReceived;

        #endregion

        #region Events

        /// <summary>
        /// Event that is called when a async method has finished.
        /// </summary>
        /// <remarks>
        /// The result parameter is a success indicator or a exception, depending on the type of call.
        /// The asyncState paramater is argument object that was suppled in the async method used to make the call.
        /// </remarks>
        public event AsyncResultEventHandler AsyncResult;
        /// <summary>
        /// Call the event delegate for any subscribers.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="asyncState"></param>
        protected virtual void OnAsyncResult(object result, object asyncState)
        {
            if (AsyncResult != null)
                AsyncResult(this, new AsyncResultEventArgs(result, asyncState));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Command API exposed the complete phisical .. so I added this back,
        /// I/O and PTZ does not use hostname and is therefore working without it
        /// </summary>
        public string Hostname
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the configuration data retrieved from the server.
        /// </summary>
        public VideoOS.Shared.ServerAPI.ServerConfiguration Configuration
        {
            get
            {
                if (_configurationInfo != null)
                    return new VideoOS.Shared.ServerAPI.ServerConfiguration(_configurationInfo);

                return null;
            }
        }

        /// <summary>
        /// Instance id for this service object instance. Used by logging to track calls to driver in SE surveillance solution.
        /// </summary>
        public Guid ClassInstance { get; } = Guid.NewGuid();

        #region Recorders
        Hashtable _recorderServices = new Hashtable();
        #endregion
        #endregion

        #region -------------------------------------------

        /// <summary>
        /// Create a %CommandAPI for making commands to a management server.
        /// </summary>
        /// <param name="hostName">Management server host name or ip address. May contain a port number. E.g. 'myServer' or '203.0.113.8:80'.</param>
        /// <param name="port">Recording server port number.</param>
        /// <param name="credentials">User credentials used for client type login.</param>
        /// <exception cref="ArgumentNullException">credentials is a null reference.</exception>
        public CommandService(string hostName, int port, NetworkCredential credentials)
        {
            if (credentials == null)
                throw new ArgumentNullException("credentials");

            Hostname = hostName;

            // The exception handler passed here returns true for every exception; see
            // WebServiceExceptionHandler.
            _serverService = ServerCommandServiceProxy.CreateNew(hostName, port, new WebServiceExceptionHandler());

            // The timer is created disarmed (-1, -1). It is first armed by CompleteLogin after a
            // successful Login.
            _tokenExpireTimer = new Timer(_tokenExpireTimer_Callback);
            _tokenExpireTimer.Change(-1, -1);

            // Subscribes to system configuration changes so recorder proxies can follow an address
            // change. The registration handle is kept for Close to unregister.
            _configReceived = EnvironmentManager.Instance.RegisterReceiver(configChangedHandler, new MessageIdFilter(MessageId.System.SystemConfigurationChangedIndication));
        }

        /// <summary>
        /// Handles configuration change messages. Only the first FQID in the list is examined, and
        /// only when its server type is "XPCORS".
        /// </summary>
        object configChangedHandler(Message message, FQID destination, FQID sender)
        {
            List<FQID> changedFQIDs = message.Data as List<FQID>;
            if (changedFQIDs != null && changedFQIDs.Count > 0)
            {
                // Only recording server changes are handled. Other server types are ignored.
                if (changedFQIDs[0].ServerId.ServerType == "XPCORS")
                {
                    // Recorder config changed
                    RecorderCommandService rcs = _recorderServices[changedFQIDs[0].ServerId.Id] as RecorderCommandService;
                    if (rcs != null)
                    {
                        // Compares the cached proxy URL prefix against the new server URI. On a
                        // mismatch, a fresh proxy replaces the cached one under the same recorder
                        // id. A recorder with no cached proxy is left to be created lazily by
                        // GetRecorderService.
                        if (!rcs.Url.StartsWith(changedFQIDs[0].ServerId.Uri.AbsoluteUri))
                        {   // IP address changed, use new address
                            CreateRecorder(changedFQIDs[0].ServerId.Uri.AbsoluteUri, changedFQIDs[0].ServerId.Id);
                        }
                    }
                }
            }
            // The message receiver expects a return value. None is produced.
            return null;
        }

        /// <summary>
        /// Close any network resources held open by this object when no longer in use.
        /// </summary>
        public void Close()
        {
            // The receiver is unregistered first, so no configuration message can recreate a
            // recorder proxy during shutdown.
            EnvironmentManager.Instance.UnRegisterReceiver(_configReceived);

            // Stop we expire timer and wait for completion
            if (_tokenExpireTimer != null)
            {
                // Dispose(WaitHandle) signals once all queued callbacks have finished. Waiting
                // here means no callback is still running when Close returns. A Login task already
                // started by a callback may still be running.
                using (var waitExpire = new ManualResetEvent(false))
                {
                    _tokenExpireTimer.Dispose(waitExpire);
                    waitExpire.WaitOne();
                }

                // Nulling the field lets a second Close skip the timer block.
                _tokenExpireTimer = null;
            }

            if (_serverService != null)
            {
                ((IDisposable)_serverService).Dispose();
                _serverService = null;
            }
        }

        /// <summary>
        /// Create a service for getting status information from camera in a recording server.
        /// </summary>
        /// <param name="recorderId">Recording server identity</param>
        /// <returns></returns>
        public RecorderStatusService GetRecorderStatusService(Guid recorderId)
        {
            // Both status service factories return null when no configuration has been supplied or
            // the recorder id is unknown.
            if (Configuration != null)
            {
                Recorder recorder = Configuration.GetRecorder(recorderId);
                if (recorder != null)
                {
                    RecorderStatusService recorderStatusService = new RecorderStatusService();
                    // WebServerUri.AbsoluteUri is expected to end in '/', since the path is
                    // appended directly.
                    recorderStatusService.Url = recorder.WebServerUri.AbsoluteUri + "RecorderStatusService/RecorderStatusService.asmx";
                     return recorderStatusService;
                }
            }
            return null;
        }

        /// <summary>
        /// Create a service for getting status information from camera in a recording server.
        /// </summary>
        /// <param name="recorderId">Recording server identity</param>
        /// <returns></returns>
        public RecorderStatusService2 GetRecorderStatusService2(Guid recorderId)
        {
            if (Configuration != null)
            {
                Recorder recorder = Configuration.GetRecorder(recorderId);
                if (recorder != null)
                {
                    RecorderStatusService2 recorderStatusService2 = new RecorderStatusService2();
                    recorderStatusService2.Url = recorder.WebServerUri.AbsoluteUri + "RecorderStatusService/RecorderStatusService2.asmx";
                    return recorderStatusService2;
                }
            }
            return null;
        }

        #endregion

        #region ------ Token and recorder handling ---------------
        #endregion


        LoginInfo _loginInfo = new LoginInfo();
        /// <summary>
        /// Current login token. Used with recording server to check for valid access.
        /// </summary>
        public string LoginToken
        {
            get
            {
                string token;
                // Locks on the current LoginInfo instance so the read does not tear against
                // CompleteLogin replacing it.
                lock (_loginInfo)
                {
                    token = _loginInfo.Token;
                }
                return token;
            }
        }

        /// <summary>
        /// Last login token, after a successful login 
        /// the token is valid until this time. A new login token is issued
        /// the automatic after 90% of validbefore this.
        /// </summary>
        public DateTime LoginTokenValidTo
        {
            get
            {
                // The field is initialised at construction and only ever replaced by a login
                // result, so this branch is reached only if a login returned null.
                if (_loginInfo==null)
                {
                    return DateTime.MinValue;
                }

                // Same microseconds-to-ticks conversion as in CompleteLogin. Before any login,
                // LoginInfo is the default instance, so the result is whatever its default
                // RegistrationTime and TimeToLive produce.
                return _loginInfo.RegistrationTime.AddTicks(_loginInfo.TimeToLive.MicroSeconds * 10);
            }
        }

        /// <summary>
        /// Get a proxy service for normal command service on recording server.
        /// </summary>
        /// <param name="recorderId"></param>
        /// <returns></returns>
        private RecorderCommandService GetRecorderService(Guid recorderId)
        {
            if (Configuration == null)
                return null;

            // Hashtable indexing returns null for a missing key, which triggers creation below.
            RecorderCommandService recorderCommandService = _recorderServices[recorderId] as RecorderCommandService;
            if (recorderCommandService == null)
            {
                var recorder = Configuration.GetRecorder(recorderId);
                if (recorder!=null)
                {
                    recorderCommandService = CreateRecorder(recorder.WebServerUri.AbsoluteUri, recorderId);
                }
                else
                {
                    return null;
                }
            }
            return recorderCommandService;
        }
        /// <summary>
        /// Create a proxy service for normal command service on recording server.
        /// </summary>
        /// <param name="absoluteUri"></param>
        /// <param name="recorderId"></param>
        /// <returns></returns>
        public RecorderCommandService CreateRecorder(string absoluteUri, Guid recorderId)
        {
            RecorderCommandService recorderCommandService = new RecorderCommandService();
            // absoluteUri must end with '/' for this concatenation to form a valid path.
            recorderCommandService.Url = absoluteUri + "recordercommandservice/recordercommandservice.asmx";
            // The proxy is cached before the handlers are attached. Nothing uses it in between on
            // this thread.
            _recorderServices[recorderId] = recorderCommandService;

            recorderCommandService.OutputActivateCompleted += recorderService_OutputActivateCompleted;
            recorderCommandService.OutputDeactivateCompleted += recorderService_OutputDeactivateCompleted;
            recorderCommandService.OutputGetStateCompleted += recorderService_OutputGetStateCompleted;
            recorderCommandService.OutputTriggerCompleted += recorderService_OutputTriggerCompleted;

            recorderCommandService.InputGetStateCompleted += recorderService_InputGetStateCompleted;

            recorderCommandService.PTZMoveAbsoluteCompleted += recorderService_PTZMoveAbsoluteCompleted;
            recorderCommandService.PTZMoveRelativeCompleted += recorderService_PTZMoveRelativeCompleted;
            recorderCommandService.PTZMoveStartCompleted += recorderService_PTZMoveStartCompleted;
            recorderCommandService.PTZMoveHomeCompleted += recorderService_PTZMoveHomeCompleted;
            recorderCommandService.PTZMoveStopCompleted += recorderService_PTZMoveStopCompleted;
            recorderCommandService.PTZCenterCompleted += recorderService_PTZCenterCompleted;
            recorderCommandService.PTZRectangleCompleted += recorderService_PTZRectangleCompleted;
            recorderCommandService.PTZGetAbsolutePositionCompleted += recorderService_PTZGetAbsolutePositionCompleted;

            recorderCommandService.PresetGetListCompleted += recorderService_PresetGetListCompleted;
            recorderCommandService.PresetMoveToCompleted += recorderService_PresetMoveToCompleted;
            recorderCommandService.PresetSetCompleted += recorderService_PresetSetCompleted;

            recorderCommandService.SequencesGetTypesCompleted += recorderService_SequencesGetTypesCompleted;
            recorderCommandService.SequencesGetCompleted += recorderService_SequencesGetCompleted;
            recorderCommandService.SequencesGetAroundCompleted += recorderService_SequencesGetAroundCompleted;
            recorderCommandService.SequencesGetAroundWithSpanCompleted +=
                recorderService_SequencesGetAroundWithSpanCompleted;

            recorderCommandService.JPEGGetAtCompleted += recorderService_JPEGGetAtCompleted;
            recorderCommandService.JPEGGetAtOrBeforeCompleted += recorderService_JPEGGetAtOrBeforeCompleted;
            recorderCommandService.JPEGGetAtOrAfterCompleted += recorderService_JPEGGetAtOrAfterCompleted;

            recorderCommandService.SmartSearchStartCompleted += recorderService_SmartSearchStartCompleted;
            recorderCommandService.SmartSearchCancelCompleted += recorderService_SmartSearchCancelCompleted;
            recorderCommandService.SmartSearchGetStatusCompleted += recorderService_SmartSearchGetStatusCompleted;
            recorderCommandService.SmartSearchGetResultCompleted += recorderService_SmartSearchGetResultCompleted;

            recorderCommandService.TimeLineInformationGetCompleted += recorderService_TimeLineInformationGetCompleted;
            recorderCommandService.SendDriverCommandWithResponseCompleted += RecorderService_SendDriverCommandWithResponseCompleted;

            return recorderCommandService;
        }

        /// <summary>
        /// Send a driver command to driver and read back a response if data is returned
        /// </summary>
        /// <param name="deviceId">Device id of the driver</param>
        /// <param name="command">Driver command</param>
        /// <param name="parameter">Paramater string</param>
        /// <param name="responseAction"></param>
        /// <param name="userState"></param>
        /// <example>
        ///     cs.AsyncSendDriverCommandWithResponse(cams[0].Id, "datain", null,
        ///        delegate(string s, object userData)
        ///        {..}, null);
        /// </example>
        public void AsyncSendDriverCommandWithResponse(Guid deviceId, string command, string parameter, Action<string, object> responseAction, object userState)
        {
            try
            {
                RecorderCommandService recorderCommandService = LookupRecorderFromDeviceId(deviceId);
                if (recorderCommandService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId);

                // The caller's callback and user state travel as a Tuple inside
                // AsyncStateRecorder. The completion handler unpacks the same Tuple type.
                recorderCommandService.SendDriverCommandWithResponseAsync(LoginToken, deviceId, command, parameter, new AsyncStateRecorder(recorderCommandService, new Tuple<Action<string, object>, object>(responseAction, userState)));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// The callback always receives a string. On failure it is an "ERROR:" text, so callers
        /// tell errors apart by that prefix rather than by an exception.
        /// </summary>
        private void RecorderService_SendDriverCommandWithResponseCompleted(object sender, SendDriverCommandWithResponseCompletedEventArgs e)
        {
            Tuple<Action<string, object>, object> tupleResult = (e.UserState as AsyncStateRecorder).AsyncStateCaller as Tuple<Action<string, object>, object>;
            if (e.Error != null)
            {
                // A server message that already starts with "ERROR:" is passed through unchanged.
                // Any other error is formatted as "ERROR: <HResult>: <message>" with invariant
                // culture.
                if (e.Error.Message != null && e.Error.Message.StartsWith("ERROR:"))
                    tupleResult.Item1(e.Error.Message, tupleResult.Item2);
                else
                    tupleResult.Item1(FormattableString.Invariant($"ERROR: {e.Error.HResult}: {e.Error.Message}"), tupleResult.Item2);
            }
            else
                tupleResult.Item1(e.Result, tupleResult.Item2);
        }

        /// <summary>
        /// Get a RecorderCommandService object where there is a Guid for the device
        /// </summary>
        /// <param name="deviceId">Device Guid</param>
        /// <returns></returns>
        public RecorderCommandService LookupRecorderFromDeviceId(Guid deviceId)
        {
            Recorder recorder = Configuration.GetDevice(deviceId).Recorder;
            if (recorder == null)
                return null;

            return GetRecorderService(recorder.RecorderId);
        }

        /// <summary>
        /// Find and decode the soap detail.
        /// </summary>
        /// <param name="soapEx"></param>
        /// <returns></returns>
        private static CommandAPISoapException DecodeSoapException(SoapException soapEx)
        {
            CommandAPISoapException cae = new CommandAPISoapException(soapEx.Message);
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // A null XmlResolver stops external entities and DTDs in the fault detail from
                // being resolved while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(soapEx.Detail.OuterXml);
                // Only a direct child named ErrorNumber of the detail root is read.
                XmlNode errorNode = xmlDoc.DocumentElement.SelectSingleNode("ErrorNumber");
                if (errorNode != null)
                {
                    // Convert.ToInt32 throws on non-numeric text. The empty catch then leaves
                    // ErrorNumber unset and FaultCode unassigned, because the fault code is mapped
                    // after this point.
                    cae.ErrorNumber = Convert.ToInt32(errorNode.InnerText);
                }

                if (soapEx.Code == SoapException.ClientFaultCode)
                    cae.FaultCode = FaultCode.Client;
                else if (soapEx.Code == SoapException.ServerFaultCode)
                    cae.FaultCode = FaultCode.Server;
                else if (soapEx.Code == SoapException.VersionMismatchFaultCode)
                    cae.FaultCode = FaultCode.VersionMismatch;
                else if (soapEx.Code == SoapException.MustUnderstandFaultCode)
                    cae.FaultCode = FaultCode.MustUnderstand;
            }
            catch (Exception)
            {
            }
            return cae;
        }

        /// <summary>
        /// Maps any exception to a CommandAPIException. SOAP faults are decoded, and everything
        /// else is wrapped with the original kept as the inner exception.
        /// </summary>
        private static CommandAPIException HandleException(Exception ex)
        {
            if (ex is SoapException)
            {
                return DecodeSoapException(ex as SoapException);
            }

            if (ex.Message != null)
                return new CommandAPIInternalException(ex.Message, ex);

            return new CommandAPIInternalException("Internal error", ex);
        }

        /// <summary>
        /// Convert locally defined wrapper type for PTZ args to the arg type used by transport layer.
        /// </summary>
        /// <param name="ptzArgs"></param>
        /// <returns></returns>
        public static VideoOS.Common.Proxy.Recorder.PTZArgs ConvertPTZArgsToService(PTZArgs ptzArgs)
        {
            VideoOS.Common.Proxy.Recorder.PTZArgs recorderService_ptzArgs = new VideoOS.Common.Proxy.Recorder.PTZArgs();
            ArrayList ptzPairs = new ArrayList();
            foreach (PTZPairDouble pair in ptzArgs.movement)
            {
                VideoOS.Common.Proxy.Recorder.PTZPairDouble ptzDPair = new VideoOS.Common.Proxy.Recorder.PTZPairDouble();
                ptzDPair.name = pair.Name;
                ptzDPair.value = pair.Value;
                ptzPairs.Add(ptzDPair);
            }
            recorderService_ptzArgs.movement =
                (VideoOS.Common.Proxy.Recorder.PTZPairDouble[])ptzPairs.ToArray(
                    typeof (VideoOS.Common.Proxy.Recorder.PTZPairDouble));

            ptzPairs = new ArrayList();
            foreach (PTZPairDouble pair in ptzArgs.speed)
            {
                VideoOS.Common.Proxy.Recorder.PTZPairDouble ptzDPair = new VideoOS.Common.Proxy.Recorder.PTZPairDouble();
                ptzDPair.name = pair.Name;
                ptzDPair.value = pair.Value;
                ptzPairs.Add(ptzDPair);
            }
            recorderService_ptzArgs.speed =
                (VideoOS.Common.Proxy.Recorder.PTZPairDouble[])ptzPairs.ToArray(
                    typeof (VideoOS.Common.Proxy.Recorder.PTZPairDouble));

            ptzPairs = new ArrayList();
            foreach (PTZPairBoolean pair in ptzArgs.automatic)
            {
                VideoOS.Common.Proxy.Recorder.PTZPairBoolean ptzBPair = new VideoOS.Common.Proxy.Recorder.PTZPairBoolean();
                ptzBPair.name = pair.Name;
                ptzBPair.value = pair.Value;
                ptzPairs.Add(ptzBPair);
            }
            recorderService_ptzArgs.automatic = 
                (VideoOS.Common.Proxy.Recorder.PTZPairBoolean[]) ptzPairs.ToArray(
                    typeof (VideoOS.Common.Proxy.Recorder.PTZPairBoolean));

            return recorderService_ptzArgs;
        }

        /// <summary>
        /// Convert the PTZ arguments from transport layer type to locally defined type.
        /// </summary>
        /// <param name="ptzArgs"></param>
        /// <returns></returns>
        public static PTZArgs ConvertPTZArgsFromService(VideoOS.Common.Proxy.Recorder.PTZArgs ptzArgs)
        {
            PTZArgs my_ptzArgs = new PTZArgs();
            if (ptzArgs.movement != null)
            {
                foreach (var pair in ptzArgs.movement)
                {
                    PTZPairDouble pd = new PTZPairDouble();
                    pd.Name = pair.name;
                    pd.Value = pair.value;
                    my_ptzArgs.movement.Add(pd);
                }
            }
            if (ptzArgs.speed != null)
            {
                foreach (var pair in ptzArgs.speed)
                {
                    PTZPairDouble pd = new PTZPairDouble();
                    pd.Name = pair.name;
                    pd.Value = pair.value;
                    my_ptzArgs.speed.Add(pd);
                }
            }
            if (ptzArgs.automatic != null)
            {
                foreach (var pair in ptzArgs.automatic)
                {
                    PTZPairBoolean pd = new PTZPairBoolean();
                    pd.Name = pair.name;
                    pd.Value = pair.value;
                    my_ptzArgs.automatic.Add(pd);
                }
            }
            return my_ptzArgs;
        }

        /// <summary>
        /// TimeSpan ticks are 100 ns, so ticks / 10 gives microseconds with integer division. For
        /// example, 1.5 s = 15,000,000 ticks = 1,500,000 us. Sub-microsecond remainders are
        /// dropped.
        /// </summary>
        private static TimeDuration ConvertToServerTimeDuration(TimeSpan timeSpan)
        {
            return new TimeDuration { MicroSeconds = timeSpan.Ticks / 10 };
        }

        private static VideoOS.Common.Proxy.Recorder.TimeDuration ConvertToRecorderTimeDuration(TimeSpan timeSpan)
        {
            return new VideoOS.Common.Proxy.Recorder.TimeDuration { MicroSeconds = timeSpan.Ticks / 10 };
        }

        #region Server Commands

        /// <summary>
        /// Get Management Server version.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public int GetServerVersion()
        {
            try
            {
                return _serverService.GetVersion();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// For internal use. Get Smart Client version information.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public SmartClientVersion GetSmartClientVersion()
        {
            try
            {
                return _serverService.GetSmartClientVersion();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Periodic called by timer to expire login to server.
        /// </summary>
        /// <param name="state"></param>
        public void _tokenExpireTimer_Callback(object state)
        {
            // The login runs on a worker task so the timer thread is never blocked by the SOAP
            // round trip.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The instance id from the last explicit Login is reused, so the server sees
                    // the same caller on renewal.
                    Login(_loginInstanceId);
                }
                catch (CommandAPIException ex)
                {
                    EnvironmentManager.Instance.Log(false, "CommandAPI", "Unable to login to Management Server: " + ex.Message);
                    // After a failed renewal, another attempt is made in 30 seconds, one-shot. A
                    // later success re-arms the timer from the new time to live.
                    _tokenExpireTimer.Change((int)TimeSpan.FromSeconds(30).TotalMilliseconds, Timeout.Infinite);
                }
            });
        }

        private Guid _loginInstanceId = Guid.NewGuid();
        /// <summary>
        /// Perform a login to enable server calls to succeed.
        /// </summary>
        /// <param name="instanceId">Instance id of unique caller object of the login.</param>
        /// <exception cref="CommandAPIException"></exception> 
        public LoginResult Login(Guid instanceId)
        {
            try
            {
                // The id is stored before the call, so a timer renewal uses it even if this login
                // throws.
                _loginInstanceId = instanceId;
                // An empty string is passed as the second login argument. The NetworkCredential
                // given to the constructor is not passed here.
                LoginInfo loginInfo = _serverService.Login(instanceId, string.Empty);
                return CompleteLogin(loginInfo);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private LoginResult CompleteLogin(LoginInfo loginInfo)
        {
            // TimeToLive is in microseconds and a TimeSpan tick is 100 ns, so microseconds * 10
            // gives ticks. For example, 600,000,000 us becomes 6,000,000,000 ticks, which is 10
            // minutes.
            LoginResult loginResult = new LoginResult();
            loginResult.SessionRegistrationTime = loginInfo.RegistrationTime;
            loginResult.SessionTimeToLive = new TimeSpan(loginInfo.TimeToLive.MicroSeconds * 10);

            // Setup timer to expire login at 90% of time to live
            long millisecondsToLive;
            // Renewal fires at whichever is later: 60 seconds before expiry or 90% of the time to
            // live. For a 10 minute token (600,000,000 us), 600,000 - 60,000 = 540,000 ms and
            // 600,000 * 0.9 = 540,000 ms, so both give 9 minutes. For 1 hour, 3,540,000 ms beats
            // 3,240,000 ms. For 1 minute, the first value is 0 and the 90% value of 54,000 ms
            // wins.
            long millisecondsToLive1 = loginInfo.TimeToLive.MicroSeconds / 1000 - 60000; // 60 seconds before end
            long millisecondsToLive2 = (long) ((loginInfo.TimeToLive.MicroSeconds / 1000)*0.90); // 90 percent
            if (millisecondsToLive1 > millisecondsToLive2)
                millisecondsToLive = millisecondsToLive1;
            else
                millisecondsToLive = millisecondsToLive2;
            // Timer.Change takes at most int.MaxValue milliseconds here, so a very long time to
            // live is clamped to about 24.8 days. The period is Infinite, so each renewal is
            // one-shot and re-armed by the next CompleteLogin.
            _tokenExpireTimer.Change(Math.Min(int.MaxValue, millisecondsToLive), Timeout.Infinite);

            // Rare case were arrives almost at same time twice, just ignore second time.
            lock (_loginInfo)
            {
                _loginInfo = loginInfo;
            }
            // The event is raised after the new token is stored, so subscribers reading LoginToken
            // see the new value.
            OnLoginTokenChanged();

            // Only a short prefix of the token is logged; see TokenForLogging.
            EnvironmentManager.Instance.Log(false, "CommandAPI", "Login Complete. Token: " + TokenForLogging(LoginToken) + ". Server:" + Hostname + " Expire in: " + loginResult.SessionTimeToLive + ", InstanceId=" + _loginInstanceId);

            return loginResult;
        }

        /// <summary>
        /// Event that you can subscribe to if you want to be informed when a new login token is supplied.
        /// </summary>
        public event EventHandler LoginTokenChanged;

        /// <summary>
        /// Check if you need to subscribe to receive new LoginToken events.
        /// </summary>
        /// <returns>True if there are subscribers to the LoginTokenChanged event.</returns>
        public bool LoginTokenSubscribers
        {
            get{return LoginTokenChanged != null;}
        }

        /// <summary>
        /// Raise the LoginTokenChanged event, if anyone has subscribed.
        /// </summary>
        protected virtual void OnLoginTokenChanged()
        {
            if (LoginTokenChanged != null)
            {
                LoginTokenChanged(this, EventArgs.Empty);
            }
        }
        #region ------ debug helpers --------------
        /// <summary>
        /// Returns at most the first 10 characters of a token for logs. Strings shorter than 36
        /// characters are logged in full with an "Invalid-Token:" prefix.
        /// </summary>
        private static string TokenForLogging(string token)
        {
            if (token == null)
                return "(NULL)";
            if (token.Length<36)
                return "Invalid-Token:"+token;
            return token.Substring(0, 10);
        }
        #endregion ------ debug helpers --------------

        /// <summary>
        /// Get management server configuration.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public ConfigurationInfo GetConfiguration()
        {
            try
            {
                return _serverService.GetConfiguration();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Use previously fetched configuration for lookup, use this to avoid fetching config for each commandService object.
        /// </summary>
        /// <param name="configurationInfo"></param>
        public void SetLookupConfiguration(ConfigurationInfo configurationInfo)
        {
            _configurationInfo = configurationInfo;
        }

        /// <summary>
        /// Get device disabled information.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public DeviceDisabledInfo[] GetDevicesDisabled()
        {
            try
            {
                return _serverService.GetDevicesDisabled();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get 'view groups' list.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public ViewGroupInfo[] GetViewGroups()
        {
            try
            {
                return _serverService.GetViewGroups();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// For internal use: Get view group status.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public ViewGroupInternal GetViewGroupData(Guid viewGroupId)
        {
            try
            {
                return _serverService.GetViewGroupData(viewGroupId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// For internal use: Set view group status.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public SetViewGroupDataResultType SetViewGroupData(Guid viewGroupId, ViewGroupInternalData viewGroupdata)
        {
            try
            {
                return _serverService.SetViewGroupData(viewGroupId, viewGroupdata);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// For internal use: Get alert occurred times.
        /// </summary>
        /// <param name="alertIds">Array of alert channel instance ids to search in</param>
        /// <param name="centerTime">The time to center the search around</param>
        /// <param name="maxTimeBefore">How long time back to search for occurrences from center time</param>
        /// <param name="maxCountBefore">Max number of results to retreive before center time</param>
        /// <param name="maxTimeAfter">How long time after to search for occurrences from center time</param>
        /// <param name="maxCountAfter">Max number of results to retreive after center time</param>
        /// <returns></returns>
        /// <exception cref="CommandAPIException"></exception>
        public AlertOccurrence[] AlertsGetAroundWithSpan(Guid[] alertIds, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            try
            {
                return _serverService.AlertsGetAroundWithSpan(alertIds, centerTime, ConvertToServerTimeDuration(maxTimeBefore), maxCountBefore, ConvertToServerTimeDuration(maxTimeAfter), maxCountAfter);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// For internal use: Get global settings.
        /// </summary>
        /// <param name="customSettingsId">Custom setting group id.</param>
        /// <exception cref="CommandAPIException"></exception>
        public CustomSettingInternal GetCustomSettingDataGlobal(Guid customSettingsId)
        {
            try
            {
                return _serverService.GetCustomSettingDataGlobal(customSettingsId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// For internal use: Get user settings.
        /// </summary>
        /// <param name="customSettingsId">Custom setting group id.</param>
        /// <exception cref="CommandAPIException"></exception>
        public CustomSettingInternal GetCustomSettingDataUser(Guid customSettingsId)
        {
            try
            {
                return _serverService.GetCustomSettingDataUser(customSettingsId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// For internal use: Set global settings.
        /// </summary>
        /// <param name="customSettingsId">Custom setting group id.</param>
        /// <param name="customSettingData">Setting content.</param>
        /// <param name="forceOverride">Set to true to override modified flag in updated data.</param>
        /// <exception cref="CommandAPIException"></exception>
        public SetCustomSettingResultType SetCustomSettingDataGlobal(Guid customSettingsId,
                                                            CustomSettingInternalData customSettingData,
                                                            bool forceOverride)
        {
            try
            {
                return _serverService.SetCustomSettingDataGlobal(customSettingsId, customSettingData, forceOverride);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// For internal use: Set user settings.
        /// </summary>
        /// <param name="customSettingsId">Custom setting group id.</param>
        /// <param name="customSettingData">Setting content.</param>
        /// <param name="forceOverride">Set to true to override modified flag in updated data.</param>
        /// <exception cref="CommandAPIException"></exception>
        public SetCustomSettingResultType SetCustomSettingDataUser(Guid customSettingsId,
                                                            CustomSettingInternalData customSettingData,
                                                            bool forceOverride)
        {
            try
            {
                return _serverService.SetCustomSettingDataUser(customSettingsId, customSettingData, forceOverride);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a new bookmark reference from server.
        /// </summary>
        /// <param name="deviceId">Device id to tie a bookmark to.</param>
        /// <param name="live">Used in describe to server: True = triggered in live, False = triggered when playback.</param>
        /// <exception cref="CommandAPIException"></exception>
        public BookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            try
            {
                return _serverService.BookmarkGetNewReference(deviceId, live);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Create a new bookmark. The new reference should always be fetched from the server.
        /// </summary>
        /// <param name="deviceId">Device id to tie the bookmark to.</param>
        /// <param name="timeBegin">Begin time for bookmark presentation.</param>
        /// <param name="timeTrigged">Actual time for when the bookmark was triggered</param>
        /// <param name="timeEnd">End time for bookmark presentation, begintime + 1 when only one second presentation is required.</param>
        /// <param name="reference">Reference field to set in bookmark. Max. 127 characters.</param>
        /// <param name="header">Header field to set in bookmark. Max. 127 characters.</param>
        /// <param name="description">Description field in bookmark. Max. 65535 characters.</param>
        /// <exception cref="CommandAPIException"></exception>
        public Bookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            try
            {
                return _serverService.BookmarkCreate(deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Update a bookmark. The reference field cannot be updated.
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <exception cref="CommandAPIException"></exception>
        public Bookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            try
            {
                return _serverService.BookmarkUpdate(bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        
        /// <summary>
        /// Delete a bookmark.
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <exception cref="CommandAPIException"></exception>
        public void BookmarkDelete(Guid bookmarkId)
        {
            try
            {
                _serverService.BookmarkDelete(bookmarkId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get bookmark from id. This method is used to get status for a bookmark after event triggering.
        /// </summary>
        /// <param name="bookmarkId">Bookmark id from BookmarkReference</param>
        /// <exception cref="CommandAPIException"></exception>
        public Bookmark BookmarkGet(Guid bookmarkId)
        {
            try
            {
                return _serverService.BookmarkGet(bookmarkId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for bookmarks using a point in time as criteria.
        /// </summary>
        /// <param name="time">Search around this time</param>
        /// <param name="timeLimit">Max time from and until given time to search</param>
        /// <param name="countLimit">Max number of bookmarks to return</param>
        /// <param name="deviceTypes">Used to limit bookmarks to specific channel types</param>
        /// <param name="optDeviceIds">Used to limit search to specific cameras, can be null</param>
        /// <param name="optUsers">Used to limit search to specific users, can be null</param>
        /// <param name="optSearchStr">Used to limit search to specific texts in description/reference/header fields, can be null</param>
        public Bookmark[] BookmarkSearchTime(DateTime time, TimeDuration timeLimit, int countLimit,
                                               MediaDeviceType[] deviceTypes,
                                               Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            try
            {
                return _serverService.BookmarkSearchTime(time, timeLimit, countLimit, deviceTypes,
                                                       optDeviceIds, optUsers, optSearchStr);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for bookmarks using a point in time as criteria.
        /// </summary>
        /// <param name="time">Search around this time</param>
        /// <param name="timeLimit">Max time from and until given time to search</param>
        /// <param name="countLimit">Max number of bookmarks to return</param>
        /// <param name="deviceTypes">Used to limit bookmarks to specific channel types</param>
        /// <param name="optDeviceIds">Used to limit search to specific cameras, can be null</param>
        /// <param name="optUsers">Used to limit search to specific users, can be null</param>
        /// <param name="optSearchStr">Used to limit search to specific texts in description/reference/header fields, can be null</param>
        /// <param name="searchHeader">True means text should be searched for in header</param>
        /// <param name="searchDescription">True means text should be searched for in description</param>
        /// <param name="searchReference">True means text should be searched for in reference</param>
        /// <param name="searchUser">True means text should be searched for in user name</param>
        /// <param name="headerFilter">Search only bookmarks with exactly this header, may be null</param>
        /// <param name="descriptionFilter">Search only bookmarks with exactly this description, may be null</param>
        public Bookmark[] BookmarkSearchTime(DateTime time, TimeDuration timeLimit, int countLimit,
                                               MediaDeviceType[] deviceTypes,
                                               Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
                                               bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
                                               string headerFilter, string descriptionFilter)
        {
            try
            {
                return _serverService.BookmarkSearchTime2(time, timeLimit, countLimit, deviceTypes,
                                                       optDeviceIds, optUsers, optSearchStr,
                                                       searchHeader, searchDescription, searchReference, searchUser,
                                                       headerFilter, descriptionFilter);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for bookmarks around a bookmark, consider as next and previous bookmarks.
        /// </summary>
        /// <param name="fromBookmarkId">Bookmark id to search around</param>
        /// <param name="timeLimit">Max time from bookmark to search, argument sign is used for search direction, don't care for countLimit</param>
        /// <param name="countLimit">Max number of bookmarks to return, argument sign is used for time order and search direction</param>
        /// <param name="deviceTypes">Used to limit bookmarks to specific channel types</param>
        /// <param name="optDeviceIds">Used to limit search to specific cameras, can be null</param>
        /// <param name="optUsers">Used to limit search to specific users, can be null</param>
        /// <param name="optSearchStr">Used to limit search to specific texts in description/reference/header fields, can be null</param>
        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeDuration timeLimit, int countLimit,
                                 MediaDeviceType[] deviceTypes,
                                 Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            try
            {
                return _serverService.BookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit,
                                                        deviceTypes, optDeviceIds, optUsers, optSearchStr);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for bookmarks around a bookmark, consider as next and previous bookmarks.
        /// </summary>
        /// <param name="fromBookmarkId">Bookmark id to search around</param>
        /// <param name="timeLimit">Max time from bookmark to search, argument sign is used for search direction, don't care for countLimit</param>
        /// <param name="countLimit">Max number of bookmarks to return, argument sign is used for time order and search direction</param>
        /// <param name="deviceTypes">Used to limit bookmarks to specific channel types</param>
        /// <param name="optDeviceIds">Used to limit search to specific cameras, can be null</param>
        /// <param name="optUsers">Used to limit search to specific users, can be null</param>
        /// <param name="optSearchStr">Used to limit search to specific texts in description/reference/header fields, can be null</param>
        /// <param name="searchHeader">True means text should be searched for in header</param>
        /// <param name="searchDescription">True means text should be searched for in description</param>
        /// <param name="searchReference">True means text should be searched for in reference</param>
        /// <param name="searchUser">True means text should be searched for in user name</param>
        /// <param name="headerFilter">Search only bookmarks with exactly this header, may be null</param>
        /// <param name="descriptionFilter">Search only bookmarks with exactly this description, may be null</param>
        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeDuration timeLimit, int countLimit,
                                 MediaDeviceType[] deviceTypes,
                                 Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
                                 bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
                                 string headerFilter, string descriptionFilter)
        {
            try
            {
                return _serverService.BookmarkSearchFromBookmark2(fromBookmarkId, timeLimit, countLimit,
                                                        deviceTypes, optDeviceIds, optUsers, optSearchStr,
                                                        searchHeader, searchDescription, searchReference, searchUser,
                                                        headerFilter, descriptionFilter);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Trigger a event. This method is used to trigger events from outside the system.
        /// </summary>
        /// <param name="eventId"></param>
        /// <exception cref="CommandAPIException"></exception>
        public void EventTrigger(Guid eventId)
        {
            try
            {
                _serverService.EventTrigger(eventId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Trigger a event with metadata. 
        /// </summary>
        /// <param name="eventId">Used to trigger events from outside the system, with a selection of who receives the metadata.</param>
        /// <param name="metadata"></param>
        public void EventTriggerWithMetadata(Guid eventId, KeyValue[] metadata)
        {
            try
            {
                _serverService.EventTriggerWithMetadata(eventId, metadata);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Activate an output.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public void OutputActivate(Guid outputDeviceId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + outputDeviceId);

                recorderService.OutputActivate(LoginToken, outputDeviceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Activate an output. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncOutputActivate(Guid outputDeviceId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + outputDeviceId);
                recorderService.OutputActivateAsync(LoginToken, outputDeviceId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Completion handlers report null as the success result. An exception raised by a
        /// subscriber is converted and reported through a second AsyncResult call with the same
        /// caller state. A failed call is reported as a converted exception.
        /// </summary>
        void recorderService_OutputActivateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Dectivate an output.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public void OutputDeactivate(Guid outputDeviceId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + outputDeviceId);

                recorderService.OutputDeactivate(LoginToken, outputDeviceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Deactivate an output. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncOutputDeactivate(Guid outputDeviceId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                // Unlike AsyncOutputActivate, there is no null check. An unknown recorder surfaces
                // as a NullReferenceException, which HandleException wraps.
                recorderService.OutputDeactivateAsync(LoginToken, outputDeviceId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_OutputDeactivateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get active state of an output.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public IOState OutputGetState(Guid outputDeviceId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + outputDeviceId);

                VideoOS.Common.Proxy.Recorder.IOState iOState = recorderService.OutputGetState(LoginToken, outputDeviceId);
                // Converts between the two IOState enums by member name. A name missing in the
                // local enum makes Enum.Parse throw.
                return (IOState)Enum.Parse(typeof(IOState), iOState.ToString());
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Get state of an output. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncOutputGetState(Guid outputDeviceId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                // No null check on the recorder proxy; see AsyncOutputDeactivate.
                recorderService.OutputGetStateAsync(LoginToken, outputDeviceId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_OutputGetStateCompleted(object sender, OutputGetStateCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                // e.Result throws when the call failed, so a remote error is reported through the
                // catch as a CommandAPIException.
                IOState iOState = (IOState)Enum.Parse(typeof(IOState), e.Result.ToString());
                OnAsyncResult(iOState, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Activate and deactivate output for specific time.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public void OutputTrigger(Guid outputDeviceId, TimeSpan duration)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + outputDeviceId);

                recorderService.OutputTrigger(LoginToken, outputDeviceId, ConvertToRecorderTimeDuration(duration));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Activate and deactivate output after fixed time. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="duration">Time an output is to be activated</param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncOutputTrigger(Guid outputDeviceId, TimeSpan duration, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + outputDeviceId);

                recorderService.OutputTriggerAsync(LoginToken, outputDeviceId, ConvertToRecorderTimeDuration(duration), new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_OutputTriggerCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }
        /// <summary>
        /// Get active state of an input.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public IOState InputGetState(Guid outputDeviceId)
        {
            try
            {

                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + outputDeviceId);

                VideoOS.Common.Proxy.Recorder.IOState iOState = recorderService.InputGetState(LoginToken, outputDeviceId);
                return (IOState)Enum.Parse(typeof(IOState), iOState.ToString());
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get state of an input. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="outputDeviceId"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncInputGetState(Guid outputDeviceId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(outputDeviceId);
                // No null check on the recorder proxy; see AsyncOutputDeactivate.
                recorderService.InputGetStateAsync(LoginToken, outputDeviceId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_InputGetStateCompleted(object sender, InputGetStateCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                // This handler reports the transport IOState, not the local IOState that
                // OutputGetState and the output handler return.
                VideoOS.Common.Proxy.Recorder.IOState iOState = (VideoOS.Common.Proxy.Recorder.IOState)Enum.Parse(typeof(VideoOS.Common.Proxy.Recorder.IOState), e.Result.ToString());
                OnAsyncResult(iOState, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Send PTZ command to a camera. The 'movement' and possibly 'automatic' sets of the PTZArgs must be set in the PTZArgs object before calling this method.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public void PTZMoveAbsolute(Guid deviceId, PTZArgs ptzArgs)
        {
            try
            {
                VideoOS.Common.Proxy.Recorder.PTZArgs recorderService_ptzArgs = ConvertPTZArgsToService(ptzArgs);
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveAbsolute(LoginToken, deviceId, recorderService_ptzArgs);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Send PTZ command to a camera. The 'movement' and possibly 'automatic' sets of the PTZArgs must be set in the PTZArgs object before calling this method. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPTZMoveAbsolute(Guid deviceId, PTZArgs ptzArgs, object asyncState)
        {
            try
            {
                VideoOS.Common.Proxy.Recorder.PTZArgs recorderService_ptzArgs = ConvertPTZArgsToService(ptzArgs);
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveAbsoluteAsync(LoginToken, deviceId, recorderService_ptzArgs, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PTZMoveAbsoluteCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Send PTZ command to a camera. The 'movement' and possibly 'automatic' sets of the PTZArgs must be set in the PTZArgs object before calling this method.
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public void PTZMoveRelative(Guid deviceId, PTZArgs ptzArgs)
        {
            try
            {
                VideoOS.Common.Proxy.Recorder.PTZArgs recorderService_ptzArgs = ConvertPTZArgsToService(ptzArgs);
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveRelative(LoginToken, deviceId, recorderService_ptzArgs);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Send PTZ command to a camera. The 'movement' and possibly 'automatic' sets of the PTZArgs must be set in the PTZArgs object before calling this method. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPTZMoveRelative(Guid deviceId, PTZArgs ptzArgs, object asyncState)
        {
            try
            {
                VideoOS.Common.Proxy.Recorder.PTZArgs recorderService_ptzArgs = ConvertPTZArgsToService(ptzArgs);
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveRelativeAsync(LoginToken, deviceId, recorderService_ptzArgs, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PTZMoveRelativeCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Send PTZ driver command to a camera.In contrast with other PTZ commands, this function Asynchronously calls the driver method SendDriverCommand, asynchronously instead of AsyncSendDriverCommandWithResponse that waits for the driver to return a result string
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="command"></param>
        /// <param name="asyncState"></param>
        public void AsyncPTZSendDriverCommand(Guid deviceId, PTZArgs ptzArgs, string command, object asyncState)
        {
            try
            {
                // The conversion result is discarded and ptzArgs is not sent. The call only makes
                // null collections in ptzArgs throw before the command is sent.
                ConvertPTZArgsToService(ptzArgs);
                RecorderCommandService recorderCommandService = LookupRecorderFromDeviceId(deviceId);
                if (recorderCommandService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId);

                recorderCommandService.SendDriverCommandAsync(LoginToken, deviceId, command, new AsyncStateRecorder(recorderCommandService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Start PTZ move in given direction. The move must be stopped with PTZMoveStop(). The 'movement' and possibly 'automatic' sets of the PTZArgs must be set in the PTZArgs object before calling this method.
        /// </summary>
        public void PTZMoveStart(Guid deviceId, PTZArgs ptzArgs)
        {
            try
            {
                VideoOS.Common.Proxy.Recorder.PTZArgs recorderService_ptzArgs = ConvertPTZArgsToService(ptzArgs);
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveStart(LoginToken, deviceId, recorderService_ptzArgs);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Start PTZ move in given direction. The move must be stopped with PTZMoveStop(). The 'movement' and possibly 'automatic' sets of the PTZArgs must be set in the PTZArgs object before calling this method. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPTZMoveStart(Guid deviceId, PTZArgs ptzArgs, object asyncState)
        {
            try
            {
                VideoOS.Common.Proxy.Recorder.PTZArgs recorderService_ptzArgs = ConvertPTZArgsToService(ptzArgs);
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveStartAsync(LoginToken, deviceId, recorderService_ptzArgs, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PTZMoveStartCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Move PTZ to home position. A lot of PTZ cameras can send their current position, however not all can. This command obtains the absolute PTZ position in the 'movement' element of PTZArgs. 'speed' and possibly 'automatic' elements are also set.
        /// </summary>
        public void PTZMoveHome(Guid deviceId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveHome(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Move PTZ to home position. A lot of PTZ cameras can send their current position, however not all can. This command obtains the absolute PTZ position in the 'movement' element of PTZArgs. 'speed' and possibly 'automatic' elements are also set. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPTZMoveHome(Guid deviceId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveHomeAsync(LoginToken, deviceId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PTZMoveHomeCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Stop PTZ movement. Stops the movement initiated with PTZMoveStart(), and ends it with respect to autorepeat parameters.
        /// </summary>
        public void PTZMoveStop(Guid deviceId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveStop(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Stop PTZ movement. Stops the movement initiated with PTZMoveStart(), and ends it with respect to autorepeat parameters. Async method based - listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPTZMoveStop(Guid deviceId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZMoveStopAsync(LoginToken, deviceId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PTZMoveStopCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// PTZ Center, centering a PTZ-camera at a normalized position
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="refWidth">Reference width of how big a plane is to be referenced from inside the display</param>
        /// <param name="refHeight">Reference height of how big a plane is to be referenced from inside the display</param>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="zoom">Make it able to zoom, or specify 1.0 for no zooming</param>
        public void PTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY,
            double zoom)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZCenter(LoginToken, deviceId, refWidth, refHeight, centerX, centerY, zoom);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// PTZ Center, Center a PTZ-camera at a normalized position. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="refWidth">Reference width of how big a plane is to be referenced from inside the display</param>
        /// <param name="refHeight">Reference height of how big a plane is to be referenced from inside the display</param>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="zoom"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY,
            double zoom, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZCenterAsync(LoginToken, deviceId, refWidth, refHeight, centerX, centerY, zoom, 
                    new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PTZCenterCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// PTZ Area zooming, Zoom in to show a normalized area
        /// </summary>
        public void PTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double right, double bottom)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                // The proxy's argument order is left, top, bottom, right, so bottom and right are
                // swapped relative to this method's parameter order.
                recorderService.PTZRectangle(LoginToken, deviceId, refWidth, refHeight, left, top, bottom, right);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        #region PTZRectangleAsync

        /// <summary>
        /// PTZ Area zooming, Zoom in to an Asynchronous normalized area
        /// </summary>
        /// <param name="top"></param>
        /// <param name="left"></param>
        /// <param name="bottom"></param>
        /// <param name="right"></param>
        /// <param name="deviceId"></param>
        /// <param name="refWidth">Reference width of how big a plane is to be referenced from inside the display</param>
        /// <param name="refHeight">Reference height of how big a plane is to be referenced from inside the display</param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top,
                                 double bottom, double right, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZRectangleAsync(LoginToken, deviceId, refWidth, refHeight, left, top, bottom, right, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PTZRectangleCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        #endregion

        /// <summary>
        /// Get PTZ absolute position. A lot of PTZ cameras can send their current position, however not all can. This command obtains the absolute PTZ position in the 'movement' element of PTZArgs. 'speed' and possibly 'automatic' elements are also set.
        /// </summary>
        public PTZArgs PTZGetAbsolutePosition(Guid deviceId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return ConvertPTZArgsFromService(recorderService.PTZGetAbsolutePosition(LoginToken, deviceId));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get PTZ absolute position. A lot of PTZ cameras can send their current position, however not all can. This command obtains the absolute PTZ position in the 'movement' element of PTZArgs. 'speed' and possibly 'automatic' elements are also set. 
        /// Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPTZGetAbsolutePosition(Guid deviceId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PTZGetAbsolutePositionAsync(LoginToken, deviceId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PTZGetAbsolutePositionCompleted(object sender, PTZGetAbsolutePositionCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                PTZArgs my_ptzArgs = ConvertPTZArgsFromService(e.Result);
                OnAsyncResult(my_ptzArgs, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get Preset names. Fetch the list of defined preset points for this camera.
        /// </summary>
        public string[] PresetGetList(Guid deviceId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.PresetGetList(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get Preset names. Fetch the list of defined preset points for this camera. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPresetGetList(Guid deviceId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PresetGetListAsync(LoginToken, deviceId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PresetGetListCompleted(object sender, PresetGetListCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult((string[])e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Move PTZ camera to Preset point. A lot of PTZ cameras can send their current position, however not all can. Call this command to move the camera to one of the predefined presentation points.
        /// </summary>
        public void PresetMoveTo(Guid deviceId, string presetName)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PresetMoveTo(LoginToken, deviceId, presetName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Move PTZ camera to Preset point. A lot of PTZ cameras can send their current position, however not all can. Call this command to move the camera to one of the predefined presentation points. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="presetName"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPresetMoveTo(Guid deviceId, string presetName, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PresetMoveToAsync(LoginToken, deviceId, presetName, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PresetMoveToCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Set PTZ Preset point. A lot of PTZ cameras can send their current position, however not all can. Call this command to set the current position of the camera as one of the predefined PTZ presentation points.
        /// </summary>
        public void PresetSet(Guid deviceId, string presetName)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PresetSet(LoginToken, deviceId, presetName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Set PTZ Preset point. A lot of PTZ cameras can send their current position, however not all can. Call this command to set the current position of the camera as one of the predefined PTZ presentation points. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="presetName"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncPresetSet(Guid deviceId, string presetName, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.PresetSetAsync(LoginToken, deviceId, presetName, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_PresetSetCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get the list of available sequence types
        /// </summary>
        /// <exception cref="CommandAPIException"></exception>
        public SequenceType[] SequencesGetTypes(Guid deviceId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.SequencesGetTypes(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get the list of available sequence types. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncSequencesGetTypes(Guid deviceId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.SequencesGetTypesAsync(LoginToken, deviceId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_SequencesGetTypesCompleted(object sender, SequencesGetTypesCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get a list of sequences, using a minimum and maximum time.
        /// </summary>
        /// <param name="sequenceType">VideoOS.Common.Integration.SequenceTypeGuid.Video or SequenceTypeGuid.Audio</param>
        /// <param name="minTime">The lower time limit to search in.</param>
        /// <param name="maxTime">The upper time limit to search in.</param>
        /// <param name="maxCount">The maximum number of sequences to return.</param>
        /// <exception cref="CommandAPIException"></exception>
        public SequenceEntry[] SequencesGet(Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.SequencesGet(LoginToken, deviceId, sequenceType, minTime, maxTime, maxCount);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a list of sequences, using a minimum and maximum time. 
        /// Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        /// <param name="sequenceType"></param>
        /// <param name="minTime"></param>
        /// <param name="maxTime"></param>
        /// <param name="maxCount"></param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncSequencesGet(Guid deviceId, object asyncState, Guid sequenceType, DateTime minTime,
                                      DateTime maxTime, int maxCount)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.SequencesGetAsync(LoginToken, deviceId, sequenceType,
                                                  minTime, maxTime, maxCount,  
                                                  new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_SequencesGetCompleted(object sender, SequencesGetCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }


        /// <summary>
        /// Get the list of suquences around a point in time.
        /// </summary>
        /// <param name="sequenceType">VideoOS.Common.Integration.SequenceTypeGuid.Video or SequenceTypeGuid.Audio</param>
        /// <param name="centerTime">The search starts from this point in time.</param>
        /// <param name="maxCountBefore">The maximum number of sequences to return, starting before beforeTime.</param>
        /// <param name="maxCountAfter">The maximum number of sequences to return, starting at or after beforeTime.</param>
        /// <exception cref="CommandAPIException"></exception>
        public SequenceEntry[] SequencesGetAround(Guid deviceId, Guid sequenceType, DateTime centerTime,
                                                  int maxCountBefore, int maxCountAfter)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.SequencesGetAround(LoginToken, deviceId, sequenceType, centerTime, maxCountBefore,
                                                          maxCountAfter);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a list of sequences around a point in time.
        /// Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="asyncState"></param>
        /// <param name="sequenceType"></param>
        /// <param name="centerTime"></param>
        /// <param name="maxCountBefore"></param>
        /// <param name="maxCountAfter"></param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncSequencesGetAround(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime,
                                            int maxCountBefore, int maxCountAfter)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.SequencesGetAroundAsync(LoginToken, deviceId, sequenceType, centerTime,
                                                        maxCountBefore, maxCountAfter,  
                                                        new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_SequencesGetAroundCompleted(object sender, SequencesGetAroundCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get the list of suquences around a point in time, using max extensions before and after the time.
        /// </summary>
        /// <param name="sequenceType">VideoOS.Common.Integration.SequenceTypeGuid.Video or SequenceTypeGuid.Audio</param>
        /// <param name="centerTime">The search starts from this point in time.</param>
        /// <param name="maxTimeBefore">The earliest result will have a timestamp no earlier than centerTime - maxTimeBefore.</param>
        /// <param name="maxCountBefore">The maximum number of sequences to return, starting before beforeTime.</param>
        /// <param name="maxTimeAfter">The latest result will have a timestamp no later than centerTime + maxTimeAfter.</param>
        /// <param name="maxCountAfter">The maximum number of sequences to return, starting at or after beforeTime.</param>
        /// <exception cref="CommandAPIException"></exception>
        public SequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime,
                                                          TimeSpan maxTimeBefore, int maxCountBefore,
                                                          TimeSpan maxTimeAfter, int maxCountAfter)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.SequencesGetAroundWithSpan(LoginToken, deviceId, sequenceType, centerTime,
                                                                  ConvertToRecorderTimeDuration(maxTimeBefore), maxCountBefore,
                                                                  ConvertToRecorderTimeDuration(maxTimeAfter), maxCountAfter);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a list of sequences around a point in time. Use a maximum time range instead of a maximum number of sequences. 
        /// Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId">Id of the camera or microphone to fetch sequences for</param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <param name="sequenceType">VideoOS.Common.Integration.SequenceTypeGuid.Video or SequenceTypeGuid.Audio</param>
        /// <param name="centerTime">The search starts from this point in time.</param>
        /// <param name="maxTimeBefore">The earliest result will have a timestamp no earlier than centerTime - maxTimeBefore.</param>
        /// <param name="maxCountBefore">The maximum number of sequences to return, starting before beforeTime.</param>
        /// <param name="maxTimeAfter">The latest result will have a timestamp no later than centerTime + maxTimeAfter.</param>
        /// <param name="maxCountAfter">The maximum number of sequences to return, starting at or after beforeTime.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncSequencesGetAroundWithSpan(Guid deviceId, object asyncState, Guid sequenceType,
                                                    DateTime centerTime,
                                                    TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter,
                                                    int maxCountAfter)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.SequencesGetAroundWithSpanAsync(LoginToken, deviceId, sequenceType, centerTime,
                                                                ConvertToRecorderTimeDuration(maxTimeBefore), maxCountBefore,
                                                                ConvertToRecorderTimeDuration(maxTimeAfter), maxCountAfter,  
                                                                new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_SequencesGetAroundWithSpanCompleted(object sender, SequencesGetAroundWithSpanCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Start recording on a camera. Used to start 'manual' recording
        /// </summary>
        /// <param name="deviceId">Camera id to start recording, please note you cannot start recording on microphone</param>
        /// <param name="duration">Specified duration if new recording would be started, duration 0 means using default duration from settings.</param>
        /// <exception cref="CommandAPIException"></exception>
        public bool StartRecording(Guid deviceId, TimeSpan duration)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                // The duration is sent in microseconds: 2.5 s = 2,500 ms * 1000 = 2,500,000. Per
                // the parameter comment, zero selects the server default.
                return recorderService.StartRecording(LoginToken, deviceId, (long) (duration.TotalMilliseconds*1000));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Start recording on a camera. Used to start 'manual' recording. 
        /// Async, no result supplied.
        /// </summary>
        /// <param name="deviceId">Camera id to start recording, please note you cannot start recording on microphone</param>
        /// <param name="duration">Specified duration if new recording would be started, duration 0 means using default duration from settings.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void StartRecordingAsync(Guid deviceId, TimeSpan duration)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                // Same microsecond conversion as StartRecording. No state object is passed and no
                // completion handler is wired, so results and errors of this call are not
                // reported.
                recorderService.StartRecordingAsync(LoginToken, deviceId, (long)(duration.TotalMilliseconds * 1000));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a Jpeg image at a point in time.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="time">Time to get image from</param>
        /// <exception cref="CommandAPIException"></exception>
        public JPEGData JPEGGetAt(Guid deviceId, DateTime time)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.JPEGGetAt(LoginToken, deviceId, time);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a Jpeg image at a point in time. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="time"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncJPEGGetAt(Guid deviceId, DateTime time, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.JPEGGetAtAsync(LoginToken, deviceId, time,  new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_JPEGGetAtCompleted(object sender, JPEGGetAtCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get a Jpeg image at or before a point in time.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="time">Time to search for image from</param>
        /// <exception cref="CommandAPIException"></exception>
        /// <returns>A jpeg image or null if no matching image data was found.</returns>
        public JPEGData JPEGGetAtOrBefore(Guid deviceId, DateTime time)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.JPEGGetAtOrBefore(LoginToken, deviceId, time);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a Jpeg image at or before a point in time. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="time">Time to search for image from</param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncJPEGGetAtOrBefore(Guid deviceId, DateTime time, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.JPEGGetAtOrBeforeAsync(LoginToken, deviceId, time, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_JPEGGetAtOrBeforeCompleted(object sender, JPEGGetAtOrBeforeCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get a Jpeg image at or after a point in time.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="time"></param>
        /// <exception cref="CommandAPIException"></exception>
        public JPEGData JPEGGetAtOrAfter(Guid deviceId, DateTime time)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.JPEGGetAtOrAfter(LoginToken, deviceId, time);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a Jpeg image at or after a point in time. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="time"></param>
        /// <param name="asyncState">Anything, passed through the result event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncJPEGGetAtOrAfter(Guid deviceId, DateTime time, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.JPEGGetAtOrAfterAsync(LoginToken, deviceId, time, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_JPEGGetAtOrAfterCompleted(object sender, JPEGGetAtOrAfterCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }
        /// <summary>
        /// Start a new smart search, the system remembers the smart search object until SmartSearchCancel or disconnect. Once the result is available, getting result doesn't remove search object.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="searchBeginTime">Start time for search</param>
        /// <param name="searchEndTime">Stop time for search</param>
        /// <param name="sensitivity">Sensitivity used in search algorithm, 0 means no motion, 50 nominal motion, 100 max motion</param>
        /// <param name="searchInterval">Interval to search between each image</param>
        /// <param name="searchMask">Optional mask to search for motion in</param>
        /// <param name="ignoreInitialMotion">True means that initial motion is not reported to event list</param>
        /// <param name="resultMotionMaskSize">Size of result mask to return</param>
        /// <returns></returns>
        /// <exception cref="CommandAPIException"></exception>
        public Guid SmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity,
                                     VideoOS.Common.Proxy.Recorder.TimeDuration searchInterval, ImageMask searchMask,
                                     bool ignoreInitialMotion, Size resultMotionMaskSize)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.SmartSearchStart(LoginToken, deviceId, searchBeginTime, searchEndTime, sensitivity, searchInterval, searchMask, ignoreInitialMotion, resultMotionMaskSize);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Start a new smart search, the system remembers the smart search object until SmartSearchCancel or disconnect. Once the result is available, getting result doesn't remove search object.
        /// Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="searchBeginTime">Start time for search</param>
        /// <param name="searchEndTime">Stop time for search</param>
        /// <param name="sensitivity">Sensitivity used in search algorithm, 0 means no motion, 50 nominal motion, 100 max motion</param>
        /// <param name="searchInterval">Interval to search between each image</param>
        /// <param name="searchMask">Optional mask to search for motion in</param>
        /// <param name="ignoreInitialMotion">True means that initial motion is not reported to event list</param>
        /// <param name="resultMotionMaskSize">Size of result mask to return</param>
        /// <param name="asyncState">object to be passed by the AsyncResult event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncSmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, VideoOS.Common.Proxy.Recorder.TimeDuration searchInterval, ImageMask searchMask, bool ignoreInitialMotion, Size resultMotionMaskSize, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.SmartSearchStartAsync(LoginToken, deviceId, searchBeginTime, searchEndTime, sensitivity, searchInterval, searchMask, ignoreInitialMotion, resultMotionMaskSize, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_SmartSearchStartCompleted(object sender, SmartSearchStartCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult((object)e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Cancel a smart search.
        /// </summary>
        /// <param name="deviceId">The device Id that created the smart search.</param>
        /// <param name="smartSearchId">Identity of smart search object to cancel.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void SmartSearchCancel(Guid deviceId, Guid smartSearchId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                // deviceId only selects the recorder. The cancel request carries just the search
                // id.
                recorderService.SmartSearchCancel(LoginToken, smartSearchId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Cancel a smart search. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId">The device Id that created the smart search.</param>
        /// <param name="smartSearchId">Identity of smart search object to cancel.</param>
        /// <param name="asyncState">object to be passed by the AsyncResult event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncSmartSearchCancel(Guid deviceId, Guid smartSearchId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.SmartSearchCancelAsync(LoginToken, smartSearchId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_SmartSearchCancelCompleted(object sender, AsyncCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                if (e.Error != null) throw e.Error;
                OnAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get the status of a smart search. This also provides the percentage of search processed information.
        /// </summary>
        /// <param name="deviceId">The device Id that created the smart search.</param>
        /// <param name="smartSearchId">Smart search object</param>
        public SmartSearchStatus SmartSearchGetStatus(Guid deviceId, Guid smartSearchId)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.SmartSearchGetStatus(LoginToken, smartSearchId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get the status of a smart search. This also provides the percentage of search processed information. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId">The device Id that created the smart search.</param>
        /// <param name="smartSearchId"></param>
        /// <param name="asyncState">object to be passed by the AsyncResult event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncSmartSearchGetStatus(Guid deviceId, Guid smartSearchId, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.SmartSearchGetStatusAsync(LoginToken, smartSearchId, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_SmartSearchGetStatusCompleted(object sender, SmartSearchGetStatusCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get the result of a smart search.
        /// </summary>
        /// <param name="deviceId">The device Id that created the smart search.</param>
        /// <param name="smartSearchId">Smart search object</param>
        /// <param name="continueSearch">True, then smart search will continue processing beyond the current result limit</param>
        public SmartSearchResult SmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.SmartSearchGetResult(LoginToken, smartSearchId, continueSearch);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get the result of a smart search. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId">The device Id that created the smart search.</param>
        /// <param name="smartSearchId">Smart search object</param>
        /// <param name="continueSearch">True, then smart search will continue processing beyond the current result limit</param>
        /// <param name="asyncState">object to be passed by the AsyncResult event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncSmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.SmartSearchGetResultAsync(LoginToken, smartSearchId, continueSearch, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_SmartSearchGetResultCompleted(object sender, SmartSearchGetResultCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get a selection of TimeLineInformation, used for presenting current context and planning begin and end of sequences in timeline view.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeLineInformationTypes">Array of types to retrieve, supported types so far: _m3ae-mediaDatabase-signalStrengthChange, _m3ae_timeline_information-motion-item-ss1999</param>
        /// <param name="timeLineInformationBeginTime">Time to begin searching from, time in the past</param>
        /// <param name="timeLineInformationInterval">Search interval, time after begin time to search for information</param>
        /// <param name="timeLineInformationCount">Max number of timeline informations to retrieve</param>
        /// <returns></returns>
        /// <exception cref="CommandAPIException"></exception>
        public TimeLineInformationData[] TimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes,
                                                                    DateTime timeLineInformationBeginTime,
                                                                    VideoOS.Common.Proxy.Recorder.TimeDuration timeLineInformationInterval,
                                                                    int timeLineInformationCount)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                return recorderService.TimeLineInformationGet(LoginToken, deviceId, timeLineInformationTypes,
                                                              timeLineInformationBeginTime, timeLineInformationInterval,
                                                              timeLineInformationCount);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a selection of TimeLineInformation, used for presenting current context and planning begin and end of sequences in timeline view. Async method based, listen to AsyncResult for completion of call.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeLineInformationTypes"></param>
        /// <param name="timeLineInformationBeginTime"></param>
        /// <param name="timeLineInformationInterval"></param>
        /// <param name="timeLineInformationCount"></param>
        /// <param name="asyncState">object to be passed by the AsyncResult event.</param>
        /// <exception cref="CommandAPIException"></exception>
        public void AsyncTimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, VideoOS.Common.Proxy.Recorder.TimeDuration timeLineInformationInterval, int timeLineInformationCount, object asyncState)
        {
            try
            {
                RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recording server found for deviceID=" + deviceId);

                recorderService.TimeLineInformationGetAsync(LoginToken, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeLineInformationInterval, timeLineInformationCount, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        void recorderService_TimeLineInformationGetCompleted(object sender, TimeLineInformationGetCompletedEventArgs e)
        {
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                OnAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                OnAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Query the matrix monitor device to show the supplied device in a free ViewItem, or the last used ViewItem with overflow.
        /// </summary>
        /// <param name="matrixMonitorId"></param>
        /// <param name="deviceId"></param>
        /// <exception cref="CommandAPIException"></exception>
        public void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId)
        {
            try
            {
                _serverService.MatrixMonitorActivateCamera(matrixMonitorId, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Check for changes on a server. Mainly used by Smart Client.
        /// </summary>
        /// <param name="changesFrom"></param>
        public Change[] QueryChanges(DateTime changesFrom)
        {
            try
            {
                return _serverService.QueryChanges(changesFrom);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Query a recorder for information.
        /// </summary>
        /// <param name="recorderId"></param>
        public RecorderInfo QueryRecorderInfo(Guid recorderId)
        {
            try
            {
                return _serverService.QueryRecorderInfo(recorderId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Register plugin integrations
        /// (should be called on startup and after licences are updated).
        /// </summary>
        /// <param name="pluginIntegrations"></param>
        public void RegisterPluginIntegrations(PluginIntegration[] pluginIntegrations)
        {
            // The key is the machine name's string hash code. On .NET Framework, string hashing is
            // not randomised by default, so the key stays the same between runs on the same
            // machine.
            string integrationKey = Environment.MachineName.GetHashCode().ToString();
            try
            {
                _serverService.RegisterPluginIntegrations(integrationKey, IntegrationType.DRARIVEL, pluginIntegrations);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        #endregion

        /// <summary>
        /// Returns true for every exception passed to it by the server proxy.
        /// </summary>
        public class WebServiceExceptionHandler : IWebServiceManagerExceptionHandler
        {
            public bool HandleException(Exception ex)
            {
                return true;
            }
        }
    }
}
