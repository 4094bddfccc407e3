/*
 * Keeps one background session with an image server and keeps the Event Server's view of that
 * server in step with it. Connect points two SOAP proxies at the host and starts a thread that
 * runs Run. Run logs in when the host is a master and loads the configuration into the item, user
 * and device stores. It then polls for site changes, registered services and configuration
 * updates, and posts connected, config-loaded, alive and disconnected messages to the shared
 * out-queue. The public command methods reuse the same proxies and the token from GetMasterToken.
 * Each of them retries through HandleException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VideoOS.EventServer.Communication.Data;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Common.Proxy.ServiceRegistrationService;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Utils;
using System.Net;
using System.Xml;
using VideoOS.EventServer.Shared;
using VideoOS.Common.Proxy.Server;
using VideoOS.Event.Server.Items;
using System.Configuration;
using System.Globalization;
using VideoOS.Central.Util;
using VideoOS.Common.Proxy.Recorder;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Web.Services.Protocols;
using System.ServiceModel;
using System.Threading;
using VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers;
using BaseItem = VideoOS.Event.Server.Items.BaseItem;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure;

namespace VideoOS.Event.Server.Communication.Enterprise
{
    using Server = VideoOS.Event.Server.Controllers.Server;
    using VideoOS.EventServer.Common.Domain;
    using VideoOS.EventServer.Common.Infrastructure.Communication.Data;

    /// <summary>
    /// Handles the connection to one specific image server.
    /// </summary>
    public class EnterpriseSessionServer : IEnterpriseSession
    {
        /// <summary>
        /// Worker thread started by Connect; it runs Run until an OutDisconnect message arrives or
        /// an exception ends the loop.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// True when the host has no parent (GuidParent is Guid.Empty). Only a master logs in
        /// itself and asks the server for slave sites.
        /// </summary>
        private bool _isMaster;

        /// <summary>
        /// Default SOAP timeout of 10 000 ms. It also serves as the amount HandleException adds to
        /// a proxy's timeout after each timeout failure.
        /// </summary>
        private const int DEFAULT_COMMUNICATION_TIMEOUT = 10*1000; // in milliseconds
        /// <summary>
        /// Effective timeout used for both proxies. It is the default, or the
        /// EnterpriseCommunicationTimeout app setting when that setting parses as a TimeSpan.
        /// </summary>
        private TimeSpan _communicationTimeout;
        /// <summary>
        /// Period of the site-discovery pass in Run: 600 000 ms, which is 10 minutes.
        /// </summary>
        private const int MASTER_SLAVE_CHECK_INTERVAL = 10 * 60 * 1000; // in milliseconds
        /// <summary>
        /// Safety margin of 300 000 ms (5 minutes). Login subtracts it from the token lifetime when
        /// choosing the re-login time.
        /// </summary>
        private const int MINIMUM_TOKEN_LIMIT_TIME = 5 * 60 * 1000; // time in milliseconds to have left in token before logging in again
        /// <summary>
        /// Fraction of the token lifetime used as the other re-login candidate. Login takes
        /// whichever candidate is larger.
        /// </summary>
        private const double PCT_OF_TIME_TO_LIVE = 0.6; // percent of token time to live to wait after login before logging in again
        /// <summary>
        /// Attempt limit for each retried call. HandleException rethrows when the counter reaches
        /// this value, so each command is tried at most three times.
        /// </summary>
        private const int MAX_LOGIN_RETRIES = 3; // Max number of login retries on exceptions

        // external properties
        private VideoOS.EventServer.Common.Domain.ConfigHost _configHost;
        /// <summary>
        /// Identity of this session. It is used as the parent ID for child hosts, items and
        /// registered services, and as the sender ID on out-queue messages.
        /// </summary>
        private Guid _guid;
        /// <summary>
        /// Inbound queue, created in Connect and exposed through Queue. Run reads OutDisconnect
        /// from it, and it is passed as the reply queue on every out-queue message.
        /// </summary>
        private XQueue _inQueue;
        /// <summary>
        /// Shared queue supplied by the caller of Connect. Run posts this session's status messages
        /// to it.
        /// </summary>
        private XQueue _outQueue;
        /// <summary>
        /// Credentials built from the host configuration in Connect. They are applied to both SOAP
        /// proxies and to the siteinfo.xml request.
        /// </summary>
        private ICredentials _networkCredentials;
        /// <summary>
        /// Holds the login token and server options. Login writes the token, and GetMasterToken
        /// reads it first.
        /// </summary>
        private ServerSessionInfo _serverSessionInfo;
        /// <summary>
        /// Shared store of registered services per server ID. Run fills it from each reachable
        /// server and removes entries for sites that disappeared.
        /// </summary>
        private ServerRegisteredServices _serverRegisteredServices;

        /// <summary>
        /// Server-level SOAP proxy used for login, event triggers and global custom settings. Its
        /// URL, credentials and timeout are set in Connect.
        /// </summary>
        private VideoOS.Common.Proxy.Server.ServerCommandService _serverCommandService =
            new VideoOS.Common.Proxy.Server.ServerCommandService();
        /// <summary>
        /// Recorder SOAP proxy used for recording and PTZ preset commands. Its URL, credentials and
        /// timeout are set in Connect.
        /// </summary>
        private VideoOS.Common.Proxy.Recorder.RecorderCommandService _recorderCommandService =
            new VideoOS.Common.Proxy.Recorder.RecorderCommandService();

        /// <summary>
        /// Only stores its arguments and resolves the timeout. No network work happens until
        /// Connect is called.
        /// </summary>
        public EnterpriseSessionServer(ServerRegisteredServices serverRegisteredServices, ServerSessionInfo serverSessionInfo,
            Guid guid)
        {
            _serverRegisteredServices = serverRegisteredServices;
            _serverSessionInfo = serverSessionInfo;
            _guid = guid;
            // The default is applied first, so a missing, blank or unparsable setting leaves 10
            // seconds in place.
            _communicationTimeout = TimeSpan.FromMilliseconds(DEFAULT_COMMUNICATION_TIMEOUT);
            try
            {
                // The value is read as a TimeSpan string in invariant culture. For example,
                // "00:00:30" gives 30 seconds.
                string value = ConfigurationManager.AppSettings.Get("EnterpriseCommunicationTimeout");
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _communicationTimeout = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException ex)
            {
                // A bad format is logged and not rethrown, so construction still succeeds with the
                // default timeout.
                Log.Error(this, "Error reading EnterpriseCommunicationTimeout app.config setting with error: ", ex);
            }
            catch (OverflowException ex)
            {
                // A value outside the TimeSpan range is handled the same way: it is logged and the
                // default is kept.
                Log.Error(this, "Error reading EnterpriseCommunicationTimeout app.config setting with error: ", ex);
            }
        }

        /// <summary>
        /// Gets the token used to login to master image server
        /// </summary>
        /// <returns>token, null returned if it does not exist</returns>
        public string GetMasterToken()
        {
            // Default result, returned only when this session has no token and the parent's
            // session info cannot be found.
            string masterToken = null;
            // A blank own token means this session did not log in itself, as with a slave that
            // never calls Login. The token of the parent session is used instead.
            if (string.IsNullOrWhiteSpace(_serverSessionInfo.Token))
            {
                // The parent is looked up through the server controller by _configHost.GuidParent,
                // so Connect must have set _configHost before this runs.
                var parentSessionInfo = Server.Instance.getServerController().GetServerSessionInfo(_configHost.GuidParent);
                if (parentSessionInfo != null)
                {
                    return parentSessionInfo.Token;
                }
            }
            else
            {
                // A master returns the token that Login last stored, which also picks up re-logins
                // made by Run between retries.
                return _serverSessionInfo.Token;
            }
            return masterToken;
        }

        /// <summary>
        /// Returns true as soon as the proxies are configured and the worker thread is started.
        /// Login and configuration loading happen later on that thread, and their outcome is
        /// reported through the out-queue.
        /// </summary>
        public bool Connect(VideoOS.EventServer.Common.Domain.ConfigHost configHost, XQueue outQueue)
        {
            _configHost = configHost;
            _outQueue = outQueue;
            // The inbound queue is created here, before the thread starts, so Run and the Queue
            // property see the same instance. Queue returns null before Connect.
            _inQueue = new XQueue();

            try
            {
                // The master flag is decided once per Connect, from whether the configured host
                // has a parent.
                if (configHost.GuidParent.Equals(Guid.Empty))
                {
                    _isMaster = true;
                }
                else
                {
                    _isMaster = false;
                }
                _networkCredentials = configHost.CreateCredentials();
                _recorderCommandService.Url = string.Format(CultureInfo.InvariantCulture,
                    "http://{0}:{1}/recordercommandservice/recordercommandservice.asmx", _configHost.Address,
                    _configHost.Port);
                _recorderCommandService.Credentials = _networkCredentials;
                // The TimeSpan is converted to whole milliseconds because the SOAP proxy timeout
                // is an int in milliseconds.
                _recorderCommandService.Timeout = (int) _communicationTimeout.TotalMilliseconds;

                _serverCommandService.Url = string.Format(CultureInfo.InvariantCulture,
                    "http://{0}:{1}/servercommandservice/servercommandservice.asmx", _configHost.Address,
                    _configHost.Port);
                _serverCommandService.Credentials = _networkCredentials;
                _serverCommandService.Timeout = (int)_communicationTimeout.TotalMilliseconds;

                // Run executes on a dedicated thread with the shared default stack size. The
                // thread name carries the host address so it can be found in diagnostics.
                _thread = new Thread(Run, ThreadConstants.DefaultThreadStackSize);
                _thread.Name = "EnterpriseSessionServer: " + configHost.Address;
                _thread.Start();
                return true;
            }
            catch (Exception ex)
            {
                // The inner exception message is preferred, because it usually names the
                // underlying cause.
                string error = ex.Message;
                if (ex.InnerException != null)
                {
                    error = ex.InnerException.Message;
                }
                // A failure is only logged at info level, and the method falls through to return
                // false.
                Log.Info("EnterpriseSessionServer",
                    string.Format(CultureInfo.InvariantCulture, "Connect to: {0} failed with message: {1}", _configHost.URIs.Default.Authority,
                        error));
            }
            return false;
        }

        /// <summary>
        /// Inbound queue of this session. Other components enqueue OutDisconnect here to stop Run.
        /// </summary>
        public XQueue Queue
        {
            get { return _inQueue; }
        }

        /// <summary>
        /// Triggers the event on the server through the server proxy. Errors are logged, not thrown
        /// to the caller.
        /// </summary>
        public void ActivateEvent(Guid eventId)
        {
            try
            {
                // The counter is incremented before each HandleException call. Failures 1 and 2
                // may retry, and failure 3 makes HandleException rethrow into the outer catch.
                int tryCount = 0;
                while (tryCount < MAX_LOGIN_RETRIES)
                {
                    try
                    {
                        // The token is fetched again on every attempt, so a token refreshed by Run
                        // in the meantime is used on the retry.
                        _serverCommandService.EventTrigger(GetMasterToken(), eventId);
                        break; //success ... no retry
                    }
                    catch (Exception ex)
                    {
                        // When HandleException returns, the loop retries. When it throws (a
                        // non-retryable error or the third failure), the outer catch logs it.
                        HandleException(ex, _serverCommandService, ++tryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture, "ActivateEvent: {0} failed with message: {1}.", eventId,
                        ex.Message), ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void StartRecordingAsync(Guid cameraId, TimeSpan duration)
        {
            try
            {
                int tryCount = 0;
                while (tryCount < MAX_LOGIN_RETRIES)
                {
                    try
                    {
                        // Duration is converted from milliseconds to microseconds. For example, 30
                        // seconds becomes 30 000 ms times 1000, which is 30 000 000.
                        _recorderCommandService.StartRecordingAsync(GetMasterToken(), cameraId,
                            (long) (duration.TotalMilliseconds*1000.0));
                        break; //success ... no retry
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex, _recorderCommandService, ++tryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture, "StartRecording on {0} failed with message: {1}",
                        cameraId, ex.Message), ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void StartRecordingAsync(Guid cameraId, TimeSpan duration, int tryCount)
        {
            try
            {
                // Begin returns at once. The outcome is handled in the callback, which runs on a
                // thread-pool thread.
                _recorderCommandService.BeginStartRecording(GetMasterToken(),
                    cameraId,
                    (long) (duration.TotalMilliseconds*1000.0),
                    ar =>
                        {
                            // The proxy comes back from AsyncState, which is the same shared proxy
                            // passed as the last argument of BeginStartRecording.
                            var recorderCommandService = (RecorderCommandService) ar.AsyncState;
                            try
                            {
                                try
                                {
                                    // EndStartRecording rethrows any fault of the call, and that
                                    // is how a failed attempt reaches HandleException.
                                    recorderCommandService.EndStartRecording(ar);
                                }
                                catch (Exception exception)
                                {
                                    // With a starting count of 0: the first failure becomes 1 and
                                    // re-issues, the second becomes 2 and re-issues, and the third
                                    // reaches 3 and HandleException throws.
                                    HandleException(exception, _recorderCommandService, ++tryCount);
                                    // The re-issue happens only when HandleException returned,
                                    // meaning the error was classified as retryable.
                                    StartRecordingAsync(cameraId, duration, tryCount);
                                }
                            }
                            catch (Exception error)
                            {
                                // A throw from HandleException lands here, inside the callback. It
                                // is logged, because no caller is waiting on the result.
                                Log.Error(this,
                                    string.Format(CultureInfo.InvariantCulture, "StartRecording on {0} failed with message: {1}",
                                        cameraId, error.Message), error);
                            }
                        }, _recorderCommandService);
            }
            catch (Exception ex)
            {
                // Catches failures while starting the Begin call itself, such as a synchronous
                // exception from the proxy.
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture, "StartRecording on {0} failed with message: {1}",
                        cameraId, ex.Message), ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool StartRecording(Guid cameraId, TimeSpan duration)
        {
            try
            {
                int tryCount = 0;
                while (tryCount < MAX_LOGIN_RETRIES)
                {
                    try
                    {
                        // A successful call returns straight out of the retry loop. Only
                        // exceptions reach the catch and count as an attempt.
                        return _recorderCommandService.StartRecording(GetMasterToken(), cameraId,
                            (long) (duration.TotalMilliseconds*1000.0));
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex, _recorderCommandService, ++tryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture, "StartRecording on {0} failed with message: {1}",
                        cameraId, ex.Message), ex);
            }
            // Reached only through the outer catch, so false here always follows a logged error.
            return false;
        }

        /// <summary>
        /// Moves the camera to the named PTZ preset through the recorder proxy. It uses the same
        /// three-attempt pattern, and errors are logged without being thrown.
        /// </summary>
        public void ActivatePTZEvent(Guid cameraGuid, string preset)
        {
            try
            {
                int tryCount = 0;
                while (tryCount < MAX_LOGIN_RETRIES)
                {
                    try
                    {
                        _recorderCommandService.PresetMoveTo(GetMasterToken(), cameraGuid, preset);
                        break; //success ... no retry
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex, _recorderCommandService, ++tryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture, "ActivatePTZEvent {0} on {1} failed with message: {2}",
                        preset, cameraGuid, ex.Message), ex);
            }
        }


        /// <summary>
        ///   Retrieves the value of a custom setting that has no relation to client
        ///   yet is available from anywhere. 
        /// </summary>
        public CustomSetting GetCustomSettingDataGlobal(Guid customSettingsId)
        {
            // Failures are reported as a null result after logging, so callers cannot tell a
            // missing setting apart from a failed call by exceptions.
            try
            {
                int tryCount = 0;
                while (tryCount < MAX_LOGIN_RETRIES)
                {
                    try
                    {
                        // The token is re-read on every attempt, as in the other retried commands.
                        return _serverCommandService.GetCustomSettingDataGlobal(GetMasterToken(), customSettingsId);
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex, _serverCommandService, ++tryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture, "GetCustomSettingDataGlobal: {0} failed with message: {1}",
                        customSettingsId, ex.Message), ex);
            }
            return null;
        }

        /// <summary>
        ///   Stores the value of a custom setting that has no relation to client
        ///   yet is available from anywhere. 
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public SessionServerErrorType SetCustomSettingDataGlobal(Guid customSettingsId, CustomSettingData customSettingData)
        {
            // The server result is mapped to SessionServerErrorType: Successful becomes Success
            // and Conflict becomes Modified. Unspecified and unknown values become
            // UnspecifiedError, with a log entry.
            try
            {
                int tryCount = 0;
                while (tryCount < MAX_LOGIN_RETRIES)
                {
                    try
                    {
                        // The last argument is passed as false on every attempt. Only exceptions
                        // trigger a retry; any returned result ends the loop.
                        switch (_serverCommandService.SetCustomSettingDataGlobal(GetMasterToken(), customSettingsId,
                                                                                 customSettingData, false))
                        {
                            case SetCustomSettingResultType.Unspecified:
                                Log.Error("EnterpriseSessionServer",
                                          "SetCustomSettingDataGlobal failed. Unspecified error.");
                                return SessionServerErrorType.UnspecifiedError;
                            case SetCustomSettingResultType.Successful:
                                return SessionServerErrorType.Success;
                            // Conflict means the stored data changed since it was read, so the
                            // caller gets Modified and can reload before saving again.
                            case SetCustomSettingResultType.Conflict: // Modified error
                                Log.Error("EnterpriseSessionServer",
                                          "SetCustomSettingDataGlobal failed. Data was modified by other user.");
                                return SessionServerErrorType.Modified;
                            default:
                                Log.Error("EnterpriseSessionServer",
                                          "SetCustomSettingDataGlobal failed. Unknown error.");
                                return SessionServerErrorType.UnspecifiedError;
                        }
                    }
                    catch (Exception ex)
                    {
                        HandleException(ex, _serverCommandService, ++tryCount);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this,
                    string.Format(CultureInfo.InvariantCulture, "SetCustomSettingDataGlobal: {0} failed with message: {1}",
                        customSettingsId, ex.Message), ex);
                // Exceptions that end the retry loop are turned into UnspecifiedError instead of
                // being rethrown.
                return SessionServerErrorType.UnspecifiedError;
            }
            Log.Error("EnterpriseSessionServer",
                      "SetCustomSettingDataGlobal failed. Unknown error.");
            return SessionServerErrorType.UnspecifiedError;
        }

        /// <summary>
        /// Exposes the configured recorder proxy, carrying the URL, credentials and timeout set in
        /// Connect and any timeout increases from HandleException.
        /// </summary>
        public VideoOS.Common.Proxy.Recorder.RecorderCommandService RecorderCommandService
        {
            get { return _recorderCommandService; }
        }

        /// <summary>
        /// The accessors below give derived classes that override Run read access to the session
        /// state set in the constructor and Connect.
        /// </summary>
        protected VideoOS.EventServer.Common.Domain.ConfigHost Host
        {
            get { return _configHost; }
        }

        protected Guid Id
        {
            get { return _guid; }
        }

        protected XQueue InQueue
        {
            get { return _inQueue; }
        }

        protected XQueue OutQueue
        {
            get { return _outQueue; }
        }

        protected ServerRegisteredServices ServerRegisteredServices
        {
            get { return _serverRegisteredServices; }
        }

        protected ServerSessionInfo SessionInfo
        {
            get { return _serverSessionInfo; }
        }

        /// <summary>
        /// Period of the configuration-timestamp poll in Run, in milliseconds. A newer timestamp
        /// makes Run reload the configuration.
        /// </summary>
        protected const int AliveCheckInterval = 5000; // in milliseconds
        /// <summary>
        /// Period of the InAlive message posted to the out-queue.
        /// </summary>
        protected const int UpdateAliveInterval = 1000; // in milliseconds
        /// <summary>
        /// Period of the registered-services pass in Run. A completed site-discovery pass forces
        /// the services pass to run sooner.
        /// </summary>
        protected const int RegisteredServicesCheckInterval = 5 * 60 * 1000; // 5 minutes in milliseconds

        /// <summary>
        /// The loop that this implementation of a slave layer will do.
        /// </summary>
        protected virtual void Run()
        {
            // Every exit path, including a normal return on OutDisconnect, goes through the
            // finally block, so InDisconnected is always posted once.
            try
            {
                // initial time is last possible and after login will change
                DateTime loginTokenExpire = DateTime.MaxValue;

                // Only a master logs in here. A slave keeps loginTokenExpire at MaxValue, so it
                // never re-logs in and relies on the parent token through GetMasterToken.
                if (_isMaster)
                {
                    Log.Debug(this,
                        string.Format(CultureInfo.InvariantCulture, "Attempt to establish connection to enterprise image server: {0}",
                            _configHost.URIs.Default.Authority));

                    // A login failure throws straight to the catch blocks, so InConnected is never
                    // posted for a master that cannot log in.
                    loginTokenExpire = Login(null);

                    Log.Debug(this,
                        string.Format(CultureInfo.InvariantCulture, "Connection established to enterprise image server: {0}",
                            _configHost.URIs.Default.Authority));
                }

                // Tells the owner of the out-queue that this session is up, passing the in-queue
                // so the owner can send OutDisconnect later.
                _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InConnected, null, null);

                EnterpriseUtils enterpriseUtils = new EnterpriseUtils();

                // Each pass of this outer loop loads the configuration in full. The inner loop
                // breaks back here when the server's configuration timestamp moves forward.
                while (true)
                {
                    // The engine info fetched here supplies the timestamp baseline for change
                    // detection, the MasterSlaveAllowed flag and the engine name.
                    VideoOS.Event.Server.Communication.Data.EngineInfo engineInfo = enterpriseUtils.GetEngineInfo(_configHost.URIs.Default);
                    DateTime gisMapdateTimeStamp = engineInfo.ConfigurationUpdatedTime;
                    bool masterSlaveAllowed = engineInfo.MasterSlaveAllowed;

                    // Only get services from slaves and recordings servers
                    List<Guid> serverIdsAll = new List<Guid>();
                    // Device loading covers known child hosts of type slave or recorder under this
                    // session's ID.
                    serverIdsAll.AddRange(FindSlaveServerIds());
                    serverIdsAll.AddRange(FindRecordingServerIds());

                    // Loads users, devices and items from configurationinfo.xml. An error reply
                    // from the server throws and ends Run.
                    GetConfigurationInfo(serverIdsAll.ToArray());

                    // Server options are replaced in full on each reload, with audit user-access
                    // logging switched on.
                    _serverSessionInfo.ServerOptions = new List<KeyValuePair<string, bool>>(new KeyValuePair<string, bool>[]
                                {new KeyValuePair<string, bool>(VideoOS.EventServer.Communication.Data.ServerOptions.LogAuditUserAccessLogging, true)});

                    // InConfigLoaded is posted only after users, devices and items have been
                    // stored, so listeners can read them.
                    _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InConfigLoaded, null, null);
                    _configHost.EngineName = engineInfo.Name;
                    // The host is re-registered after the engine name is set, so the stored
                    // configuration carries the name reported by the server.
                    ServerConfigManager.Instance.SetConfigHost(_configHost);

                    // Server ID to candidate base URIs still waiting for a successful
                    // registered-services fetch. Entries are removed once a fetch succeeds.
                    Dictionary<Guid, string[]> serverIdToUris = new Dictionary<Guid, string[]>();
                    // Last known slave sites, kept across inner-loop iterations and used to spot
                    // sites that disappeared between discovery passes.
                    Dictionary<Guid, SiteInfoEngine> serverIdToSiteInfo = new Dictionary<Guid, SiteInfoEngine>();
                    // Sites found missing in the latest discovery pass. Their registered services
                    // are removed during the next services pass.
                    List<Guid> serverDeleteList = new List<Guid>();
                    DateTime lastConfigTimeCheck = DateTime.UtcNow;
                    // The MinValue starts below make the alive message, site discovery and
                    // services pass all run on the first iteration.
                    DateTime lastAliveSent = DateTime.MinValue;

                    DateTime masterSlaveLastCheck = DateTime.MinValue;
                    DateTime registeredServiceLastCheck = DateTime.MinValue;

                    while (true)
                    {
                        // Only one message is taken per iteration, and any message other than
                        // OutDisconnect is discarded.
                        if (_inQueue.Count() > 0)
                        {
                            Msg msg = _inQueue.Dequeue();
                            
                            if (msg.MessageId == MessageType.OutDisconnect)
                            {
                                return;
                            }
                        }

                        // Re-login happens once the time chosen by Login has passed. The current
                        // token is handed to Login.
                        if (loginTokenExpire.CompareTo(DateTime.UtcNow) < 0)
                        {
                            loginTokenExpire = Login(_serverSessionInfo.Token);
                        }

                        // Site discovery runs every 10 minutes. The timestamp is updated before
                        // the attempts, so a pass that fails on all three attempts still throws
                        // out of Run.
                        if (masterSlaveLastCheck.AddMilliseconds(MASTER_SLAVE_CHECK_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                        {
                            masterSlaveLastCheck = DateTime.UtcNow;
                            for (int i = 0; i < MAX_LOGIN_RETRIES; i++)
                            {
                                try
                                {
                                    // Both collections are cleared at the start of each attempt,
                                    // so a failed attempt leaves no partial state for the retry.
                                    serverIdToUris.Clear();
                                    serverDeleteList.Clear();

                                    // add this server itself to the dictionary
                                    serverIdToUris.Add(_guid, new string[] { new UriBuilder("http", _configHost.Address, _configHost.Port).ToString() });

                                    // Slave sites are queried only when the engine allows
                                    // master/slave and this session is the master. Otherwise only
                                    // this server is checked.
                                    if (masterSlaveAllowed && _isMaster)
                                    {
                                        var siteInfoResult = GetSiteInfo();
                                        // GetSiteInfo returns null on its own failure. In that
                                        // case the known sites are kept unchanged for this pass.
                                        if (siteInfoResult != null)
                                        {
                                            foreach (var siteInfo in siteInfoResult.Values)
                                            {
                                                // Dictionary.Add throws on a repeated ID, such as a
                                                // site reporting this server's own ID. The exception
                                                // counts as a failed attempt.
                                                serverIdToUris.Add(
                                                    siteInfo.ID,
                                                    siteInfo.Addresses);
                                            }

                                            List<Guid> deleteList = new List<Guid>();
                                            // Sites known from an earlier pass but absent now are
                                            // collected first, because the dictionary cannot be
                                            // changed while it is enumerated.
                                            foreach (Guid guid in serverIdToSiteInfo.Keys)
                                            {
                                                if (!siteInfoResult.ContainsKey(guid))
                                                {
                                                    deleteList.Add(guid);
                                                }
                                            }

                                            foreach (Guid deleteItem in deleteList)
                                            {
                                                serverIdToSiteInfo.Remove(deleteItem);
                                                // A vanished site loses its stored config host at
                                                // once, while its registered services are removed in
                                                // the services pass.
                                                ServerConfigManager.Instance.DeleteConfigHost(deleteItem);
                                                serverDeleteList.Add(deleteItem);
                                            }

                                            // Known sites are overwritten with the fresh data and
                                            // new sites are added, so serverIdToSiteInfo mirrors
                                            // the latest reply.
                                            foreach (var siteInfo in siteInfoResult)
                                            {
                                                if (serverIdToSiteInfo.ContainsKey(siteInfo.Key))
                                                {
                                                    serverIdToSiteInfo[siteInfo.Key] = siteInfo.Value;
                                                }
                                                else
                                                {
                                                    serverIdToSiteInfo.Add(siteInfo.Key, siteInfo.Value);
                                                }
                                            }
                                        }
                                    }
                                    // Resetting to MinValue forces the services pass on this same
                                    // iteration, so new addresses are queried without waiting 5
                                    // minutes.
                                    registeredServiceLastCheck = DateTime.MinValue; //force service check...
                                    break;
                                }
                                catch (Exception)
                                {
                                    // Only the last failed attempt rethrows. It first empties both
                                    // collections, and the rethrow ends Run.
                                    if (i == (MAX_LOGIN_RETRIES - 1))
                                    {
                                        serverIdToUris.Clear();
                                        serverDeleteList.Clear();
                                        throw;
                                    }
                                }
                            }
                        }

                        // Runs only while some server still has no successful services fetch. It
                        // stays idle once every entry has been processed, until the next discovery
                        // pass refills the dictionary.
                        if (serverIdToUris.Count > 0)
                        {
                            // Besides the forced run after discovery, failed servers are retried
                            // every 5 minutes.
                            if (registeredServiceLastCheck.AddMilliseconds(RegisteredServicesCheckInterval).CompareTo(DateTime.UtcNow) < 0)
                            {
                                registeredServiceLastCheck = DateTime.UtcNow;
                                //get secondary services
                                List<Guid> serverIdProcessed = new List<Guid>();
                                // The loop only reads serverIdToUris. Processed IDs are gathered
                                // in a separate list and removed afterwards, because the
                                // dictionary cannot be changed while it is enumerated.
                                foreach (KeyValuePair<Guid, string[]> kvPair in serverIdToUris)
                                {
                                    // some of the server addresses can be without communication from this server
                                    // try to find registered services on each one until succeeded
                                    foreach (string address in kvPair.Value)
                                    {
                                        // GetRegisteredServices returns null on any failure, so
                                        // the loop moves on to the site's next address.
                                        RegisteredServiceInfo[] rsis = GetRegisteredServices(new Uri(address));
                                        if (rsis != null)
                                        {
                                            _serverRegisteredServices.UpdateServiceInfo(kvPair.Key, rsis);
                                            // assume master slave siteinfo is updated with maximum one address per site
                                            serverIdProcessed.Add(kvPair.Key);
                                            SiteInfoEngine siteInfo;
                                            if (serverIdToSiteInfo.TryGetValue(kvPair.Key, out siteInfo))
                                            {
                                                // The site's address list is cut down to the address
                                                // that answered, so later slave updates and config
                                                // hosts use a reachable URI.
                                                siteInfo.Addresses = new[] { address };
                                            }
                                            break;
                                        }
                                    }
                                }

                                foreach (Guid guid in serverIdProcessed)
                                {
                                    // Servers that answered are dropped from the pending set.
                                    // Unanswered ones stay for the next 5-minute retry.
                                    serverIdToUris.Remove(guid);
                                }

                                foreach (Guid serverDeleteId in serverDeleteList)
                                {
                                    // Services of sites that vanished in discovery are removed
                                    // here, then the list is cleared so each removal happens only
                                    // once.
                                    _serverRegisteredServices.RemoveServiceInfo(serverDeleteId);
                                }
                                serverDeleteList.Clear();

                                // Enterprise recorders registered under this server become server
                                // items. Recorders not re-added in this pass are cleaned up below.
                                ItemHandler itemHandler = new ItemHandler();
                                List<Guid> recorderIDsToKeep = new List<Guid>();
                                RegisteredServiceInfo[] recorderServices = _serverRegisteredServices.GetServiceInfo(_guid,
                                    ServiceTypes.ServiceTypeEnterpriseRecorder);

                                foreach (RegisteredServiceInfo service in recorderServices)
                                {
                                    // A service with no URIs is skipped without logging and is not
                                    // added to the keep list.
                                    if (service.Uris.Count > 0)
                                    {
                                        // Only absolute URIs are kept. For example, a relative
                                        // string such as "recorder/api" is dropped before any Uri
                                        // is built.
                                        List<Uri> uris = new List<string>(service.Uris).FindAll(x =>
                                        {
                                            return Uri.TryCreate(x, UriKind.Absolute, out _);
                                        }).ConvertAll(x => new Uri(x));

                                        if (uris.Count > 0)
                                        {
                                            string serverName = string.Format(CultureInfo.InvariantCulture,
                                                "EnterpriseRecorder_{0}",
                                                uris[0].Host);
                                            Server.Instance.getServerController().UpdateEnterpriseRecorder(
                                                _guid,
                                                service.ServiceInfo.instance, serverName, uris.ToArray(),
                                                null, null);
                                            ItemStatus.getInstance().UpdateEnabledItem(_guid,
                                                service.ServiceInfo.instance, ItemType.Server, 0,
                                                serverName);
                                            itemHandler.AddItemFullRights(service.ServiceInfo.instance, _guid,
                                                serverName, serverName, VideoOS.Platform.Kind.Server,
                                                DateTime.UtcNow);
                                            // Only recorders that got this far count as kept. The
                                            // cleanup call below receives their IDs as an XML
                                            // list.
                                            recorderIDsToKeep.Add(service.ServiceInfo.instance);
                                        }
                                        else
                                        {
                                            Log.Info(this,
                                                string.Format(CultureInfo.InvariantCulture,
                                                    "No valid recorder URIs found for server: {0}",
                                                    _configHost.URIs.Default.Authority));
                                        }
                                    }
                                }

                                // Server items under this session that are not in the keep list
                                // are passed to cleanup, including recorders skipped above.
                                itemHandler.ServerItemCleanup(_guid, enterpriseUtils.CreateXMLIDList(recorderIDsToKeep.ToArray()));

                                foreach (KeyValuePair<Guid, SiteInfoEngine> siteInfo in serverIdToSiteInfo)
                                {
                                    // Each site address must parse as a URI. A bad one throws here
                                    // and ends Run through its catch blocks.
                                    List<Uri> uris =
                                        siteInfo.Value.Addresses.ToList().ConvertAll(x => new Uri(x));

                                    bool siteInfoExists = _serverRegisteredServices.ServiceInfoExists(siteInfo.Key);
                                    RegisteredServiceInfo[] ssServices =
                                        _serverRegisteredServices.GetServiceInfo(siteInfo.Key,
                                            ServiceTypes.ServiceTypeEventServerService);

                                    // A site with no stored services at all loses its config host.
                                    // This covers a site that has not yet answered a services
                                    // fetch.
                                    if (!siteInfoExists)
                                    {
                                        ServerConfigManager.Instance.DeleteConfigHost(siteInfo.Key);
                                    }
                                    else if (ssServices.Length > 0)
                                    {
                                        //recreate non-existing hosts
                                        VideoOS.EventServer.Common.Domain.ConfigHost host = new VideoOS.EventServer.Common.Domain.ConfigHost(
                                            siteInfo.Key, new VideoOS.EventServer.Common.Domain.ConfigHostAddressCollection(uris.ToArray()),
                                            (NetworkCredential)null, siteInfo.Value.Name,
                                            VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPEventServerSlave);
                                        ServerConfigManager.Instance.SetConfigHost(host);
                                    }
                                    else
                                    {
                                        // Other sites are handled through the server controller as
                                        // enterprise slaves and use this host's credentials.
                                        Server.Instance.getServerController().UpdateEnterpriseSlave(
                                            _guid,
                                            siteInfo.Key,
                                            siteInfo.Value.Name,
                                            uris.ToArray(),
                                               _configHost.CreateCredentials());
                                        ItemStatus.getInstance().UpdateEnabledItem(_guid, siteInfo.Key, ItemType.Server, 0, siteInfo.Value.Name);
                                    }
                                }
                            }
                        }

                        // Polls the engine every 5 seconds for a newer configuration timestamp
                        // than the one fetched at the top of the outer loop.
                        if (lastConfigTimeCheck.AddMilliseconds(AliveCheckInterval).CompareTo(DateTime.UtcNow) < 0)
                        {
                            lastConfigTimeCheck = DateTime.UtcNow;
                            engineInfo = enterpriseUtils.GetEngineInfo(_configHost.URIs.Default);
                            // A newer timestamp breaks to the outer loop, which reloads the
                            // configuration and rebuilds every dictionary and timer. Site
                            // discovery therefore runs again at once.
                            if (engineInfo.ConfigurationUpdatedTime > gisMapdateTimeStamp)
                            {
                                // configuration changed, reload it
                                break;
                            }
                        }

                        // Posts InAlive at most once per second, as a heartbeat for the owner of
                        // the out-queue.
                        if (lastAliveSent.AddMilliseconds(UpdateAliveInterval).CompareTo(DateTime.UtcNow) < 0)
                        {
                            lastAliveSent = DateTime.UtcNow;
                            _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InAlive, null, null);
                        }

                        // The 100 ms sleep sets the loop's granularity. Disconnect requests and
                        // all periodic checks react within about that time plus any blocking
                        // network call.
                        Thread.Sleep(100);
                    }
                }
            }
            catch (CommunicationException communicationEx)
            {
                // WCF communication failures, SOAP faults and any other exception all end the
                // session. Each is logged with the host authority and the inner message.
                Log.Error(this,
                          string.Format(CultureInfo.InvariantCulture,
                              "Error communicating with: {0} with communication error message: {1}",
                              _configHost.URIs.Default.Authority, communicationEx.GetInnerMessage()), communicationEx);
            }
            catch (SoapException soapException)
            {
                Log.Error(this,
                          string.Format(CultureInfo.InvariantCulture,
                              "Error communicating with: {0} with soap error message: {1}",
                              _configHost.URIs.Default.Authority, soapException.GetInnerMessage()), soapException);
            }
            catch (Exception error)
            {
                Log.Error(this,
                          string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with message: {1}",
                              _configHost.URIs.Default.Authority, error.GetInnerMessage()), error);
            }
            finally
            {
                // Posted on every exit, including a normal disconnect, so the owner can drop or
                // reconnect this session.
                _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InDisconnected, null, null);
            }
        }

        /// <summary>
        /// Logs in with a fresh GUID and the current token (null on first login) and stores the new
        /// token. It returns the UTC time for the next re-login, which is the later of lifetime
        /// minus 5 minutes and 60% of the lifetime.
        /// </summary>
        protected DateTime Login(string currentToken)
        {
            LoginInfo info = _serverCommandService.Login(Guid.NewGuid(), currentToken);
            // The stored token is what GetMasterToken hands to every command and to the
            // configuration request.
            _serverSessionInfo.Token = info.Token;

            long updateMilliSec;

            // The lifetime comes in microseconds and is divided by 1000 to give milliseconds. For
            // example, 3 600 000 000 µs becomes 3 600 000 ms, which is 60 minutes.
            long minutesInMilliSec = info.TimeToLive.MicroSeconds / 1000;
            long minutesDecrement = minutesInMilliSec - MINIMUM_TOKEN_LIMIT_TIME;
            long percentOfTimeToLive = (long)(minutesInMilliSec * PCT_OF_TIME_TO_LIVE);

            // For 60 minutes, minus 5 minutes is 3 300 000 and 60% is 2 160 000, so re-login comes
            // after 55 minutes. For 10 minutes, 300 000 is below 360 000, so re-login comes after
            // 6 minutes.
            if (minutesDecrement > percentOfTimeToLive)
            {
                updateMilliSec = minutesDecrement;
            }
            else
            {
                updateMilliSec = percentOfTimeToLive;
            }
            return DateTime.UtcNow.AddMilliseconds(updateMilliSec);
        }

        /// <summary>
        /// Fetches all services registered on the server at the given base URI, with one extra call
        /// per service for its data. It returns null on any failure so the caller can try another
        /// address.
        /// </summary>
        protected RegisteredServiceInfo[] GetRegisteredServices(Uri URI)
        {
            RegisteredServiceInfo[] array = null;
            UriBuilder serverRegistrationServiceUri = new UriBuilder(URI);
            serverRegistrationServiceUri.Path = "ServerAPI/ServiceRegistrationService.asmx";
            try
            {
                Common.Proxy.ServiceRegistrationService.ServiceRegistrationService serviceRegistrationService = new Common.Proxy.ServiceRegistrationService.ServiceRegistrationService();
                serviceRegistrationService.Url = serverRegistrationServiceUri.Uri.ToString();
                if (serviceRegistrationService != null)
                {
                    ServiceInfo[] serviceInfos = serviceRegistrationService.GetServices();
                    // A null service list also yields null, which the caller treats the same as an
                    // unreachable server.
                    if (serviceInfos != null)
                    {
                        List<RegisteredServiceInfo> rsInfoList = new List<RegisteredServiceInfo>();
                        foreach (ServiceInfo service in serviceInfos)
                        {
                            // Service data is fetched per instance. One failing call discards the
                            // whole result and returns null.
                            string serviceData = serviceRegistrationService.GetServiceData(service.instance);
                            rsInfoList.Add(new RegisteredServiceInfo(service, serviceData));
                        }
                        array = rsInfoList.ToArray();
                    }
                }
            }
            catch (Exception error)
            {
                // Logged only at debug level, because failing addresses are expected when a site
                // has several and only some are reachable.
                Log.Debug(this,
                          string.Format(CultureInfo.InvariantCulture, "Error getting registered services from: {0} with message: {1}",
                              serverRegistrationServiceUri.Host, error.GetInnerMessage()), error);
            }
            return array;
        }

        /// <summary>
        /// Returns the IDs of child hosts of this session whose type is XPERecorder, read from the
        /// shared config manager.
        /// </summary>
        protected Guid[] FindRecordingServerIds()
        {
            List<Guid> results = new List<Guid>();
            foreach(ConfigHost host in ServerConfigManager.Instance.GetAllChildHosts(Id))
            {
                if (host.Type.Equals(ConfigHost.ServerType.XPERecorder))
                {
                    results.Add(host.GuidHost);
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// gets list of the slave ids based on the config host list
        /// </summary>
        /// <returns>array of slave ids</returns>
        protected Guid[] FindSlaveServerIds()
        {
            List<Guid> results = new List<Guid>();
            foreach (ConfigHost host in ServerConfigManager.Instance.GetAllChildHosts(Id))
            {
                if (host.Type.Equals(ConfigHost.ServerType.XPEventServerSlave) || host.Type.Equals(ConfigHost.ServerType.XPE))
                {
                    results.Add(host.GuidHost);
                }
            }
            return results.ToArray();
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")] 
        private void GetConfigurationInfo(Guid[] slaveServerIds)
        {
            UriBuilder configurationInfoUri =
                new UriBuilder("http", _configHost.Address, _configHost.Port, "configurationinfo.xml");
            HttpWebRequest info = (HttpWebRequest)WebRequest.Create(configurationInfoUri.Uri);
            info.Method = "POST";
            info.ContentType = "application/x-www-form-urlencoded";
            // The body is form-encoded as "token=<token>" in ASCII, and ContentLength must match
            // the byte count before the request stream is written.
            byte[] byteArray =
                Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "token={0}", GetMasterToken()));
            info.ContentLength = byteArray.Length;
            using (Stream dataStream = info.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
            }

            EnterpriseUtils enterpriseUtils = new EnterpriseUtils();
            XmlDocument response = enterpriseUtils.DoGetImageServerDocument(info);
            // An errorid node marks a failed request. The result node's text becomes the exception
            // message, or "Unknown error" when it is empty.
            if (response.SelectSingleNode("/methodresponse/errorid") != null)
            {
                string error = "Unknown error";
                XmlNode errorNode = response.SelectSingleNode("/methodresponse/result");
                if (errorNode != null && errorNode.HasChildNodes)
                {
                    error = errorNode.InnerText;
                }
                throw new Exception(error);
            }

            // One timestamp is taken here and passed to every add and cleanup call below, so they
            // all work against the same moment.
            DateTime lastIDListUpdate = DateTime.UtcNow;

            // Get users first as it will remove any user that no longer exist.
            enterpriseUtils.AddUsers(_guid, response.SelectSingleNode("/methodresponse/engine/users"), lastIDListUpdate);
            enterpriseUtils.AddNetworkService(_guid, lastIDListUpdate);
            // Returns the IDs of devices enabled in the reply. The last step uses them to set item
            // availability.
            HashSet<string> setOfEnabledIDs = enterpriseUtils.AddDevices(_guid, slaveServerIds, response.SelectSingleNode("/methodresponse/engine"), true, lastIDListUpdate);
            
            ItemHandler itemHandler = new ItemHandler();
            // Adds this server as an item with full rights, under its own ID as parent, named
            // after the engine name.
            itemHandler.AddItemFullRights(_guid, _guid, _configHost.EngineName,
                _configHost.EngineName, VideoOS.Platform.Kind.Server, lastIDListUpdate);
            itemHandler.ItemsCleanup(_guid, lastIDListUpdate);
            itemHandler.EventsCleanup(_guid, lastIDListUpdate);

            UserHandler userHandler = new VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers.UserHandler();
            userHandler.UsersCleanup(_guid, lastIDListUpdate);

            // Disabled devices are read back from the item store after cleanup and handed to
            // EnterpriseUtils.
            var disabledDevices = itemHandler.ReadDisabledDevices(_guid);
            enterpriseUtils.AddDisabledDevices(disabledDevices);

            HashSet<string> setOfParentIDs = new HashSet<string>();
            // Only disabled items whose parent is this server itself are collected for the
            // availability update.
            foreach (BaseItem item in disabledDevices)
            {
                if (item.ParentGuid.Equals(_guid))
                    setOfParentIDs.Add(item.Id);
            }

            EnterpriseUtils.UpdateItemAvailability(_guid, setOfEnabledIDs, setOfParentIDs);
        }

        private Dictionary<Guid, SiteInfoEngine> GetSiteInfo()
        {
            try
            {
                Dictionary<Guid, SiteInfoEngine> result = new Dictionary<Guid, SiteInfoEngine>();
                UriBuilder siteInfoUri = new UriBuilder("http", _configHost.Address, _configHost.Port, "siteinfo.xml");
                HttpWebRequest info = (HttpWebRequest)WebRequest.Create(siteInfoUri.Uri);
                info.Credentials = _networkCredentials;

                EnterpriseUtils enterpriseUtils = new EnterpriseUtils();
                XmlDocument response = enterpriseUtils.DoGetImageServerDocument(info);
                if (response != null)
                {
                    string name;
                    int serverType;
                    Guid id;
                    // The host list is reused for each slave and cleared at the start. ToArray
                    // below copies it, so earlier results keep their addresses.
                    List<string> hosts = new List<string>();
                    foreach (XmlNode slaveNode in response.SelectNodes("/methodresponse/siteinfo/engine/slaves/engine"))
                    {
                        // Each slave is parsed on its own. For example, an entry with a name but
                        // no address throws "Address list empty", is logged, and the remaining
                        // slaves are still read.
                        if (slaveNode != null && slaveNode.Name == "engine")
                        {
                            name = null;
                            serverType = 0;
                            id = Guid.Empty;
                            hosts.Clear();

                            try
                            {
                                foreach (XmlNode node in slaveNode)
                                {
                                    switch (node.Name)
                                    {
                                        case "name":
                                            name = node.InnerText;
                                            break;
                                        case "server-type":
                                            // A non-numeric server-type, or an id that is not a
                                            // GUID, throws and skips only this slave.
                                            serverType = int.Parse(node.InnerText, CultureInfo.InvariantCulture);
                                            break;
                                        case "id":
                                            id = new Guid(node.InnerText);
                                            break;
                                        case "address":
                                            // Only uri children of the address node are collected,
                                            // and each becomes one candidate address.
                                            foreach (XmlNode uriNode in node)
                                            {
                                                if (uriNode.Name == "uri")
                                                {
                                                    hosts.Add(uriNode.InnerText);
                                                }
                                            }
                                            break;
                                    }
                                }

                                // Name, a non-empty ID and at least one address are all required.
                                // Server-type may be missing and then stays 0.
                                if (string.IsNullOrEmpty(name))
                                {
                                    throw new Exception("Null or empty name");
                                }

                                if (id.Equals(Guid.Empty))
                                {
                                    throw new Exception("Invalid ID");
                                }

                                if (hosts.Count == 0)
                                {
                                    throw new Exception("Address list empty");
                                }

                                SiteInfoEngine siteInfoResult = new SiteInfoEngine();
                                siteInfoResult.Name = name;
                                siteInfoResult.ID = id;
                                siteInfoResult.Type = serverType;
                                siteInfoResult.Addresses = hosts.ToArray();
                                // A repeated site ID throws on Add. That slave is logged and
                                // skipped, and the first entry is kept.
                                result.Add(id, siteInfoResult);
                            }
                            catch (Exception siteError)
                            {
                                // The log falls back to "unknown" when the failure happened before
                                // a name was read.
                                if (string.IsNullOrEmpty(name))
                                {
                                    name = "unknown";
                                }

                                Log.Info(this,
                                    string.Format(CultureInfo.InvariantCulture, "Error decoding xml for specific slave: {0} with message: {1}", name,
                                        siteError.GetInnerMessage()));
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception error)
            {
                // A failed request or an unreadable reply is logged at info level, and null tells
                // Run to keep its current site list.
                Log.Info(this,
                    string.Format(CultureInfo.InvariantCulture, "Error finding enterprise slaves on server: {0} with message: {1}",
                        _configHost.URIs.Default.Authority, error.GetInnerMessage()));
            }
            return null;
        }

        /// <summary>
        /// Decides whether a failed SOAP call may be retried. Returning means retry, and throwing
        /// means give up; the caller's catch then logs the exception.
        /// </summary>
        private void HandleException(Exception ex, SoapHttpClientProtocol client, int tryCount)
        {
            // The attempt limit is checked first, so on the third failure any exception is
            // rethrown, even a retryable one.
            if (tryCount == MAX_LOGIN_RETRIES)
            {
                throw ex;
            }

            var webException = ex as WebException;
            if (webException != null)
            {
                var response = webException.Response as HttpWebResponse;
                // A timeout raises the proxy's timeout by the base value, for example 10 s, then
                // 20 s, then 30 s. The increase stays on the shared proxy for later calls.
                if (webException.Status == WebExceptionStatus.Timeout)
                {
                    client.Timeout += (int)_communicationTimeout.TotalMilliseconds;
                    return;
                }

                // Dropped connections, send or receive failures, unknown errors, and HTTP 500, 408
                // or 504 replies are retried without changes.
                if (webException.Status == WebExceptionStatus.ConnectionClosed ||
                    webException.Status == WebExceptionStatus.PipelineFailure ||
                    webException.Status == WebExceptionStatus.ReceiveFailure ||
                    webException.Status == WebExceptionStatus.SendFailure ||
                    webException.Status == WebExceptionStatus.UnknownError ||
                    (webException.Status == WebExceptionStatus.ProtocolError &&
                        response != null && (response.StatusCode == HttpStatusCode.InternalServerError
                                             || response.StatusCode == HttpStatusCode.RequestTimeout
                                             || response.StatusCode == HttpStatusCode.GatewayTimeout)))
                {
                    return;
                }
                // Any other web failure, such as an HTTP 401 or 404 reply or a name-resolution
                // failure, ends the retries.
                throw ex;
            }

            var soapException = ex as SoapException;
            if (soapException != null)
            {
                // Of the client faults, only one whose message starts with "Token invalid"
                // (case-insensitive) is retried. The next attempt fetches the token again.
                if (soapException.Code == SoapException.ClientFaultCode)
                {
                    if (soapException.Message != null &&
                       soapException.Message.StartsWith("Token invalid", StringComparison.OrdinalIgnoreCase))
                    {
                        // The server software may not be up to speed when trying to begin recordings
                        // after a disconnect in connection.  Waiting a couple of seconds before retrying
                        // may help it succeed the second attempt.
                        Thread.Sleep(2 * 1000);
                        return;
                    }
                    throw ex;
                }

                // Server faults are retried at once. Exceptions that are neither web nor SOAP
                // errors are rethrown below.
                if (soapException.Code == SoapException.ServerFaultCode)
                {
                    return;
                }
                throw ex;
            }
            throw ex;
        }
    }
}
