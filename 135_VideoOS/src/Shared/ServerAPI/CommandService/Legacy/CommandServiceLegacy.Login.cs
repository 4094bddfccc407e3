/*
 * Handles login and token refresh for a command service that forwards calls to the server service
 * held in _serverService. It also converts between client types and service DTOs, and loads view
 * groups. Most public methods first check _serverService and throw InvalidOperationException when
 * it is null. Both login paths end in CompleteLogin: the awaited call and the callback-based call
 * started by the expiry timer. CompleteLogin stores the returned login info under _loginInfoLock,
 * re-arms the one-shot _tokenExpireTimer so a relogin runs before the lifetime ends, and raises a
 * token-changed event. Logout stops the timer and clears the login state. View group calls send
 * the current LoginToken.
 */
using System;using System.Collections;using System.ComponentModel;using System.Globalization;using VideoOS.RemoteClient.Common;
using VideoOS.Platform;using VideoOS.RemoteClient.Common.Drivers;using VideoOS.RemoteClient.Common.Interfaces;
using VideoOS.RemoteClient.Data.ViewLayout;using VideoOS.RemoteClient.SharedComponent;using VideoOS.RemoteClient.Universal.Utilities.Threading;
using VideoOS.Shared.ServerAPI.Interface;using VideoOS.Shared.ServerAPI.Interface.ServerAPI;using VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;using System.ServiceModel;using System.Security.Cryptography;using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Shared.ServerAPI.CommandService.VMO;
using VideoOS.Common.CommandApi;
using VideoOS.Shared.ServerAPI.Interface.ProductUpdateApi.Universal;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI.Universal.FederatedArchive;
using VideoOS.Shared.ServerAPI.Universal;
using VideoOS.Shared.ServerAPI.WCF.Interface.Proxy;
using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;
using IPTZPairBoolean = VideoOS.Shared.ServerAPI.Interface.IPTZPairBoolean;
using IPTZPairDouble = VideoOS.Shared.ServerAPI.Interface.IPTZPairDouble;
using ITimeDuration = VideoOS.Shared.ServerAPI.Interface.ITimeDuration;
using MediaDeviceType = VideoOS.Shared.ServerAPI.MediaDeviceType;
using PTZArgs = VideoOS.RemoteClient.Common.Drivers.PTZArgs;
using PTZPairBoolean = VideoOS.RemoteClient.Common.Drivers.PTZPairBoolean;
using PTZPairDouble = VideoOS.RemoteClient.Common.Drivers.PTZPairDouble;
using TimeDuration = VideoOS.Common.Proxy.Server.WCF.TimeDuration;


namespace VideoOS.Shared.ServerAPI.CommandService.Legacy
{
    using AuthorizationActionType = VideoOS.Shared.ServerAPI.WCF.Interface.AuthorizationActionType;
    using VMOViewerClientFacade = VideoOS.Shared.ServerAPI.CommandService.VMO.VMOViewerClientFacade;
    using ViewItemInfo = VideoOS.Common.SharedComponent.ViewItemInfo;
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    using IAsyncCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs;

    /// <summary>
    /// Communication service that routes commands directly to
    /// the relevant MeltaLio Server or uses the MeltaLio Server
    /// to funnel commands to the proper place.
    /// </summary>
    /// <exclude/>
    public abstract partial class CommandServiceLegacy : Interface.ICommandService, ICommandServiceCustomSettings, IDisposable, VideoOS.Common.CommandApi.ICommandAPIExceptionConverter
    {
        /// <summary>
        /// Server service proxy that every server call here goes through. Most public methods throw
        /// InvalidOperationException while it is null, so it must be assigned before use.
        /// </summary>
        protected VideoOS.Shared.ServerAPI.WCF.Interface.IServerService _serverService;

        #region private static methods

        /// <summary>
        /// Decode error code from specialized FaultException
        /// </summary>
        private static Common.CommandApi.CommandAPICommunicationException DecodeWCFException(FaultException<ExceptionDetail> faultException)
        {
            // Built from the fault message, with the fault as inner exception. ErrorNumber and
            // SubErrorNumber are filled only when the decoding below recognises the fault code or
            // message.
            VideoOS.Common.CommandApi.CommandAPICommunicationException ex = new VideoOS.Common.CommandApi.CommandAPICommunicationException(faultException.Message, faultException);

            // If anything in the decoding throws, the exception is caught and the partly filled
            // result is still returned.
            try
            {
                if (faultException.Code != null)
                {
                    if (faultException.Code != null)
                    {
                        int i;
                        // A numeric fault code name becomes ErrorNumber. For example, code name
                        // "123" with subcode name "4" gives ErrorNumber 123 and SubErrorNumber 4.
                        // A non-numeric subcode leaves SubErrorNumber unassigned.
                        if (int.TryParse(faultException.Code.Name, out i))
                        {
                            ex.ErrorNumber = i;
                            if (faultException.Code.SubCode != null)
                            {
                                if (int.TryParse(faultException.Code.SubCode.Name, out i))
                                {
                                    ex.SubErrorNumber = i;
                                }
                            }
                        }
                        else
                        {
                            //search for known message code strings (old/temp way)
                            if (faultException.Message.StartsWith("VMO61008", StringComparison.Ordinal))
                            {
                                // The prefixes are tested in an else-if chain with ordinal
                                // comparison, so the first match sets the number. A message
                                // matching none leaves ErrorNumber unassigned by this method.
                                ex.ErrorNumber = 51000;
                            }
                            else if (faultException.Message.StartsWith("VMO60169", StringComparison.Ordinal))
                            {
                                ex.ErrorNumber = 55001;
                            }
                            else if (faultException.Message.StartsWith("VMO60320", StringComparison.Ordinal))
                            {
                                ex.ErrorNumber = 55004;
                            }
                            else if (faultException.Message.StartsWith("VMO60197", StringComparison.Ordinal))
                            {
                                ex.ErrorNumber = 55005;
                            }
                            else if (faultException.Message.StartsWith("VMO60270", StringComparison.Ordinal))
                            {
                                ex.ErrorNumber = 55002;
                            }
                            else if (faultException.Message.StartsWith("VMO60167", StringComparison.Ordinal))
                            {
                                ex.ErrorNumber = 55003;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            // The exception is returned, not thrown; the caller decides whether to throw it.
            return ex;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rethrows the error carried by a completed async call, so a completion handler can send
        /// service failures and its own failures through one catch block.
        /// </summary>
        private void ValidateAsyncResponse(IAsyncCompletedEventArgs asyncCompletedEventArgs)
        {
            if (asyncCompletedEventArgs.Error != null)
            {
                throw asyncCompletedEventArgs.Error;
            }
        }

        /// <summary>
        /// Same check for the framework AsyncCompletedEventArgs type.
        /// </summary>
        private void ValidateAsyncResponse(AsyncCompletedEventArgs asyncCompletedEventArgs)
        {
            if (asyncCompletedEventArgs.Error != null)
            {
                throw asyncCompletedEventArgs.Error;
            }
        }

        /// <summary>
        /// Copies the movement, speed and automatic name/value pairs into DTO arrays, keeping their
        /// order. An empty list gives an empty array. Unlike the reverse conversion, none of the
        /// three lists is checked for null, so each must be set.
        /// </summary>
        private VideoOS.Common.Proxy.Recorder.PTZArgsDto ConvertPTZArgsToService(IPTZArgs ptzArgs)
        {
            VideoOS.Common.Proxy.Recorder.PTZArgsDto wcfPTZArgs = new Common.Proxy.Recorder.PTZArgsDto();
            
            ArrayList movements = new ArrayList();
            foreach (PTZPairDouble p in ptzArgs.movement)
            {
                VideoOS.Common.Proxy.Recorder.PTZPairDoubleDto pp = new Common.Proxy.Recorder.PTZPairDoubleDto
                {
                    name = p.Name, 
                    value = p.Value
                };
                movements.Add(pp);
            }
            // ArrayList.ToArray(Type) creates an array whose runtime type is PTZPairDoubleDto[],
            // which is why the direct cast succeeds.
            wcfPTZArgs.movement = (VideoOS.Common.Proxy.Recorder.PTZPairDoubleDto[])movements.ToArray(typeof(VideoOS.Common.Proxy.Recorder.PTZPairDoubleDto));
            
            ArrayList speeds = new ArrayList();
            foreach (PTZPairDouble p in ptzArgs.speed)
            {
                VideoOS.Common.Proxy.Recorder.PTZPairDoubleDto pp = new Common.Proxy.Recorder.PTZPairDoubleDto
                {
                    name = p.Name, 
                    value = p.Value
                };
                speeds.Add(pp);
            }
            wcfPTZArgs.speed = (VideoOS.Common.Proxy.Recorder.PTZPairDoubleDto[])speeds.ToArray(typeof(VideoOS.Common.Proxy.Recorder.PTZPairDoubleDto));
            
            ArrayList booleans = new ArrayList();
            foreach (PTZPairBoolean p in ptzArgs.automatic)
            {
                VideoOS.Common.Proxy.Recorder.PTZPairBooleanDto pp = new Common.Proxy.Recorder.PTZPairBooleanDto
                {
                    name = p.Name, 
                    value = p.Value
                };
                booleans.Add(pp);
            }
            wcfPTZArgs.automatic = (VideoOS.Common.Proxy.Recorder.PTZPairBooleanDto[]) booleans.ToArray(typeof(VideoOS.Common.Proxy.Recorder.PTZPairBooleanDto));
            return wcfPTZArgs;
        }

        /// <summary>
        /// Builds a new PTZArgs and appends one pair per DTO element. A null DTO array is skipped,
        /// so that list stays as PTZArgs created it.
        /// </summary>
        private IPTZArgs ConvertPTZArgsFromService(VideoOS.Shared.ServerAPI.Interface.IPTZArgs ptzArgs)
        {
            IPTZArgs drvPtzArgs = new PTZArgs();
            if (ptzArgs.movement != null)
                foreach (VideoOS.Common.Proxy.Recorder.PTZPairDoubleDto pair in ptzArgs.movement)
                {
                    PTZPairDouble d = new PTZPairDouble();
                    d.Name = pair.name;
                    d.Value = pair.value;
                    drvPtzArgs.movement.Add(d);
                }

            if (ptzArgs.speed != null)
                foreach (VideoOS.Common.Proxy.Recorder.PTZPairDoubleDto pair in ptzArgs.speed)
                {
                    PTZPairDouble d = new PTZPairDouble();
                    d.Name = pair.name;
                    d.Value = pair.value;
                    drvPtzArgs.speed.Add(d);
                }

            if (ptzArgs.automatic != null)
                foreach (VideoOS.Common.Proxy.Recorder.PTZPairBooleanDto pair in ptzArgs.automatic)
                {
                    PTZPairBoolean d = new PTZPairBoolean();
                    d.Name = pair.name;
                    d.Value = pair.value;
                    drvPtzArgs.automatic.Add(d);
                }

            return drvPtzArgs;
        }


        /// <summary>
        /// A TimeSpan tick is 100 ns, so Ticks / 10 gives microseconds. For example, 1.5 s is
        /// 15,000,000 ticks, which gives 1,500,000 µs. Integer division drops any sub-microsecond
        /// remainder.
        /// </summary>
        private ITimeDuration ConvertToServerTimeDuration(TimeSpan timeSpan)
        {
            ITimeDuration time = new VideoOS.Common.Proxy.Server.WCF.TimeDuration();
            time.MicroSeconds = timeSpan.Ticks / 10;
            return time;
        }

        /// <summary>
        /// Maps the service enum to the client enum by name. Any value without its own case maps to
        /// UnspecifiedError.
        /// </summary>
        private static SetCustomSettingResultType ConvertSetCustomSettingResultType(
            VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType type)
        {
            switch (type)
            {
                case VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.ModifiedError:
                    return SetCustomSettingResultType.ModifiedError;
                case VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.Success:
                    return SetCustomSettingResultType.Success;
                case VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.UnspecifiedError:
                    return SetCustomSettingResultType.UnspecifiedError;
                default:
                    return SetCustomSettingResultType.UnspecifiedError;
            }
        }

        /// <summary>
        /// Same mapping for view group save results. ReadOnlyError is kept separate, and unlisted
        /// values become UnspecifiedError.
        /// </summary>
        private static ViewGroupLoadSaveResult ConvertSetViewGroupDataResultType(VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType type)
        {
            switch (type)
            {
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.Success:
                    return ViewGroupLoadSaveResult.Success;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ModifiedError:
                    return ViewGroupLoadSaveResult.ModifiedError;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.ReadOnlyError:
                    return ViewGroupLoadSaveResult.ReadOnlyError;
                case VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType.UnspecifiedError:
                    return ViewGroupLoadSaveResult.UnspecifiedError;
                default:
                    return ViewGroupLoadSaveResult.UnspecifiedError;
            }
        }
        /// <summary>
        /// Converts element by element into a new array of the same length and order. An empty
        /// input gives an empty array.
        /// </summary>
        private static VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType[] ConvertMediaDeviceTypes(MediaDeviceType[] types)
        {
            VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType[] r = new VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType[types.Length];
            for (int i=0; i<types.Length; i++)
            {
                r[i] = ConvertMediaDeviceType(types[i]);
            }
            return r;
        }
        /// <summary>
        /// Any value other than Microphone or Speaker, including unlisted ones, maps to Camera.
        /// </summary>
        private static VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType ConvertMediaDeviceType(MediaDeviceType type)
        {
            switch (type)
            {
                case MediaDeviceType.Camera:
                    return VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType.Camera;
                case MediaDeviceType.Microphone:
                    return VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType.Microphone;
                case MediaDeviceType.Speaker:
                    return VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType.Speaker;
                default:
                    return VideoOS.Shared.ServerAPI.WCF.Interface.MediaDeviceType.Camera;
            }
        }

        /// <summary>
        /// Wraps each service info in a new ServiceInfo, in the same order and at the same index.
        /// </summary>
        private static ServiceInfo[] ConvertServiceInfos(IServiceInfo[] serviceInfos)
        {
            ServiceInfo[] r = new ServiceInfo[serviceInfos.Length];

            for (int i=0; i< serviceInfos.Length; i++)
            {
                r[i] = new ServiceInfo(serviceInfos[i]);
            }

            return r;
        }

        #endregion

        #region VideoOS.Common.CommandApi.ICommandService implementation

        /// <summary>
        /// Gets the version of the Video OS Management server.
        /// </summary>
        ///<returns>The server version.</returns>
        public int GetServerVersion()
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            // Blocking call that returns the version number reported by the server service.
            return _serverService.GetVersion();
        }

        /// <summary>
        /// Asynchronously gets the version of the Video OS Management Server.
        /// </summary>
        /// <returns>The MeltaLio Server version.</returns>
        public Task<int> GetServerVersionAsync(CancellationToken cancellationToken)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            // The service task is returned without awaiting it. The null check therefore throws to
            // the caller directly, not inside the returned task.
            return _serverService.GetVersionAsync(cancellationToken);
        }

        public async Task<ProductInfo> GetProductInfoAsync(CancellationToken cancellationToken)
        {
            // Because this method is async, the InvalidOperationException is stored in the
            // returned task and surfaces when the task is awaited, unlike in
            // GetServerVersionAsync.
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            IProductInfo productInfo = await _serverService.GetProductInfoAsync(cancellationToken);
            // The interface result is wrapped in the client-side ProductInfo type.
            return new ProductInfo(productInfo);
        }

        public async Task<SystemLicenseInfo> GetSystemLicenseInfoAsync(CancellationToken cancellationToken)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            ISystemLicenseInfo systemLicenseInfo = await _serverService.GetSystemLicenseInfoAsync(cancellationToken);
            // The interface result is wrapped in the client-side SystemLicenseInfo type.
            return new SystemLicenseInfo(systemLicenseInfo);
        }

        public virtual string GetFeatureParameterValue(string featureName, string parameterName)
        {
            // The base version has no feature data and returns null for any feature and parameter
            // name.
            return null;
        }

        /// <summary>
        /// Check version
        /// </summary>
        /// <param name="major">Major number</param>
        /// <param name="minor">Minor number</param>
        /// <param name="revision">Revision is a string, so either a number or particular string</param>
        public async Task<ServerAPISmartClientVersion> CheckSmartClientVersionAsync(int major, int minor, string revision, CancellationToken cancellationToken)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            // The version parts go to the server unchanged, and the service answer is wrapped in
            // ServerAPISmartClientVersion.
            var smartClientVersion = await _serverService.CheckSmartClientVersionAsync(major, minor, revision, cancellationToken);
            return new ServerAPISmartClientVersion(smartClientVersion);
        }

        /// <summary>
        /// Asynchronous communication call that checks if the service Server is available.
        /// </summary>
        public Task<bool> IsOnlineAsync(CancellationToken cancellationToken)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            return _serverService.IsOnlineAsync(cancellationToken);
        }

        /// <summary>
        /// Checks authorization and provides authorization information
        /// </summary>
        /// <param name="requestingUser">User requesting authorization check (Can be null if no user is logged in)</param>
        /// <returns>ClientAuthorizationId to be used by the client later asynchronously authorizing, typically the LoginToken</returns>
        public Task<string> AuthorizeAsync(string requestingUser, CancellationToken cancellationToken)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            // The authorization check always asks for the Login action, whatever the caller
            // intends. requestingUser is passed as given, including null.
            return _serverService.AuthorizeAsync(requestingUser, AuthorizationActionType.Login, cancellationToken);
        }

        public void SetDualAuthorizationId(string authorizationId)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            // Assigned straight onto the server service proxy, with no check of the value.
            _serverService.DualAuthorizationId = authorizationId;
        }

        #endregion

        /// <summary>
        /// Refreshes login token before it expires.
        /// </summary>
        private void _tokenExpireTimer_Callback(object state)
        {
            // Runs on the timer thread when the token nears expiry. It starts the callback-based
            // login and tags it with ASYNC_RELOGIN_USERSTATE, so ServerService_LoginCompleted
            // handles its result as a relogin. If starting the call throws, the catch below
            // re-arms the one-shot timer to try again after _reloginIntervalNoServer ms.
            Trace.WriteLine("Login token about to expire. Performing relogin.");
            try
            {
                LoginAsync(_loginInstanceId, ASYNC_RELOGIN_USERSTATE);
            }
            catch (Exception exc)
            {
                Logger.LogError(exc, "Re-login failed");
                if (_tokenExpireTimer != null)
                {
                    _tokenExpireTimer.Change(_reloginIntervalNoServer, Timeout.Infinite);
                }
            }
        }

        public async Task<Common.CommandApi.LoginResult> LoginAsync(Guid instanceId, CancellationToken cancellationToken)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            // The instance id is remembered, so timer-driven relogins and Logout reuse the id of
            // the last login.
            _loginInstanceId = instanceId;
            // An empty token is sent when there is no stored login info or its token is empty. The
            // stored token is read under _loginInfoLock because CompleteLogin can replace
            // _loginInfo after a timer-driven relogin.
            string loginToken = "";
            // The login token is sent in case we still have an existing login
            lock (_loginInfoLock)
            {
                if (_loginInfo != null && !string.IsNullOrEmpty(_loginInfo.Token))
                {
                    loginToken = _loginInfo.Token;
                }
            }
            var result = await _serverService.LoginAsync(instanceId, loginToken, cancellationToken);
            // The awaited result goes through the same CompleteLogin as the event path, so the
            // timer, the stored token and the logged-in flag are updated before this returns.
            return CompleteLogin(result);
        }

        /// <summary>
        /// Starts the login and returns at once. asyncState travels with the call and comes back as
        /// the UserState that ServerService_LoginCompleted inspects.
        /// </summary>
        private void LoginAsync(Guid instanceId, object asyncState)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            _loginInstanceId = instanceId;
            try
            {
                string loginToken = "";
                // The login token is sent in case we still have an existing login
                lock (_loginInfoLock)
                {
                    if (_loginInfo != null && !string.IsNullOrEmpty(_loginInfo.Token))
                    {
                        loginToken = _loginInfo.Token;
                    }
                }
                _serverService.LoginAsync(instanceId, loginToken, asyncState);

            }
            catch (Exception e)
            {
                // Failures while starting the call are converted by HandleException and thrown.
                // The timer callback catches them and schedules a retry.
                throw HandleException(e);
            }
        }

        /// <summary>
        /// ValidateAsyncResponse turns a service error into an exception, so every failure lands in
        /// the catch below. A success goes through CompleteLogin and is reported through
        /// FireAsyncResult with the original UserState.
        /// </summary>
        private void ServerService_LoginCompleted(object sender, ILoginCompletedEventArgs e)
        {
            try
            {
                ValidateAsyncResponse(e);
                VideoOS.Common.CommandApi.LoginResult result = CompleteLogin(e.Result);
                FireAsyncResult(result, e.UserState);
            }
            catch (Exception exc)
            {
                // A failed relogin is not reported to listeners. The timer is re-armed once, as a
                // one-shot with period Timeout.Infinite, to retry after _reloginIntervalNoServer ms.
                if (e.UserState is string && (string)e.UserState == ASYNC_RELOGIN_USERSTATE)
                {
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Relogin failed. Waiting {0} seconds before retrying..", _reloginIntervalNoServer / 1000));
                    if (_tokenExpireTimer != null)
                    {
                        _tokenExpireTimer.Change(_reloginIntervalNoServer, Timeout.Infinite);
                    }
                }
                else
                {
                    // Ordinary logins get the converted exception through FireAsyncResult rather
                    // than a throw, because this method runs as an event handler.
                    FireAsyncResult(HandleException(exc), e.UserState);
                }
            }
        }

        /// <summary>
        /// Turns login info into a LoginResult, schedules the next token refresh, stores the info
        /// and marks the session as logged in. Both login paths end here.
        /// </summary>
        private VideoOS.Common.CommandApi.LoginResult CompleteLogin(ILoginInfo loginInfo)
        {
            VideoOS.Common.CommandApi.LoginResult result = new VideoOS.Common.CommandApi.LoginResult();
            result.SessionRegistrationTime = loginInfo.RegistrationTime;
            // TimeToLive is in microseconds and a tick is 0.1 µs, so multiplying by 10 gives
            // ticks. For example, 3,600,000,000 µs becomes 36,000,000,000 ticks, which is one
            // hour.
            result.SessionTimeToLive = new TimeSpan(loginInfo.TimeToLive.MicroSeconds*10);

            // Same lifetime in milliseconds, for example 3,600,000,000 µs / 1000 = 3,600,000 ms.
            // Timer delays and the restart event use this value.
            long timeToLiveMS = loginInfo.TimeToLive.MicroSeconds / 1000;
            
            // A limited lifetime shorter than _minLimitedTime would make timeToLiveMS -
            // _minLimitedTime negative, so no normal refresh is scheduled. Slave servers retry
            // after _reloginIntervalSlaves, and the rest get a restart event. Unlimited lifetimes
            // always take the else branch, however short they are.
            if (loginInfo.TimeToLiveLimited && timeToLiveMS < _minLimitedTime)
            {
                if (IsSlaveServer)
                {
                    if (_tokenExpireTimer != null)
                    {
                        _tokenExpireTimer.Change(_reloginIntervalSlaves, Timeout.Infinite);
                    }
                }
                else
                {
                    // The remaining lifetime in milliseconds is passed with the restart event.
                    FireRestartEvent((int)timeToLiveMS);
                }
            }
            else
            {
                long timeout;
                // The refresh delay is the larger of two values: the lifetime minus
                // _minLimitedTime, and the _pctOfTimeToLive share of the lifetime. For example,
                // with 3,600,000 ms, a _minLimitedTime of 300,000 and a share of 0.8, the values
                // are 3,300,000 and 2,880,000, so 3,300,000 ms is used.
                long timeout1 = timeToLiveMS - _minLimitedTime;
                long timeout2 = (long)(timeToLiveMS * _pctOfTimeToLive);
               
                if (timeout1 > timeout2)
                {
                    timeout = timeout1;
                }
                else
                {
                    timeout = timeout2;
                }
                if (_tokenExpireTimer != null)
                {
                    // Timer.Change with long values throws ArgumentOutOfRangeException above
                    // 4294967294 ms, so very long lifetimes are capped. A period of Timeout.Infinite makes the
                    // timer one-shot, and each login re-arms it.
                    _tokenExpireTimer.Change(Math.Min(4294967294, timeout), Timeout.Infinite);    // 49.7 Days is the limit for the timer
                }
            }

            // The new info replaces the old one under the same lock that LoginAsync uses to read
            // the token. This happens after the timer is armed.
            lock (_loginInfoLock)
            {
                _loginInfo = loginInfo;
            }
            // Fired after _loginInfo has been replaced, so handlers run after the new info is
            // stored.
            FireLoginTokenChangedEvent();

            Trace.WriteLine(DateTime.Now.ToString(CultureInfo.InvariantCulture) + " Login Complete. Expire in: " + result.SessionTimeToLive.ToString());
            // Set last. Logout checks this flag to decide whether to tell the server.
            _isloggedIn = true;
            return result;
        }

        public void RegisterPluginIntegrations(IEnumerable<PluginDefinition> pluginDefinitions)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            // ToArray runs the mapping eagerly before the single call, and all definitions go
            // together with the current LoginToken. A null sequence makes Select throw
            // ArgumentNullException.
            var serverPluginIntegrations = pluginDefinitions.Select(x => ToProxyPlugin(x)).ToArray();
            _serverService.RegisterPluginIntegrations(LoginToken, serverPluginIntegrations);
        }
        /// <summary>
        /// Copies id, name, version string and manufacturer. AllowIntegrationRegistration is always
        /// false in what is sent.
        /// </summary>
        private VideoOS.Common.Proxy.Server.WCF.PluginIntegration ToProxyPlugin(PluginDefinition pluginDefinition)
        {
            var pluginIntegration = new VideoOS.Common.Proxy.Server.WCF.PluginIntegration
            {
                IntegrationId = pluginDefinition.Id,
                IntegrationName = pluginDefinition.Name,
                IntegrationVersion = pluginDefinition.VersionString,
                ManufacturerName = pluginDefinition.Manufacturer,
                AllowIntegrationRegistration = false
            };
            return pluginIntegration;
        }

        /// <summary>
        /// Log out from the Server. This reverses the command performed by Login.
        /// </summary>
        public virtual void Logout()
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            if (_tokenExpireTimer != null)
            {
                // The timer is stopped first, so no relogin can fire during or after logout.
                _tokenExpireTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            try
            {
                if (_isloggedIn)
                {
                    // The server is told only while logged in, using the instance id and token
                    // from the last login.
                    _serverService.Logout(_loginInstanceId, LoginToken);
                }
            }
            catch (Exception) //ignore errors from logout used internally when a previous login has expired
            {

            }
            // With _loginInfo cleared, the next LoginAsync sends an empty token and no previous
            // token is offered to the server.
            _loginInfo = null;
            _serverConfiguration = null;
            // The server type returns to Unknown together with the cleared configuration.
            _serverType = ServerTypes.Unknown;            

            _isloggedIn = false;
        }

        /// <summary>
        /// Unlike Logout, this only disables the refresh timer. It leaves the login info, the
        /// logged-in flag and the server session untouched.
        /// </summary>
        public void StopTokenRefresh()
        {
            if (_tokenExpireTimer != null)
            {
                _tokenExpireTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Asynchronous request configuration of connected Server
        /// </summary>
        public async Task<VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo> GetConfigurationAsync(CancellationToken cancellationToken)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }

            // The request is sent with the current LoginToken.
            IConfigurationInfo configurationInfo = await _serverService.GetConfigurationAsync(LoginToken, cancellationToken);

            // _serverId is updated only when a configuration comes back; a null result keeps the
            // previous id.
            if (configurationInfo != null)
                _serverId = configurationInfo.ServerId;

            return configurationInfo;
        }

        /// <summary>
        /// Accepts null. Logout also resets this field to null.
        /// </summary>
        public void SetLookupConfiguration([CanBeNull] IServerConfiguration serverConfiguration)
        {
            _serverConfiguration = serverConfiguration;
        }

        /// <summary>
        /// Gets the view layouts.
        /// </summary>
        public virtual List<ViewLayoutData> GetViewLayouts()
        {
            // The base version builds the predefined layouts locally, without calling the server.
            return ViewLayoutHelper.CreatePredefinedViewLayoutData();
        }

        /// <summary>
        /// Gets the system dashboards.
        /// </summary>
        public virtual List<ISystemDashboard> GetSystemDashboards()
        {
            // The base version returns null, not an empty list, so callers must handle null.
            return null;
        }

        /// <summary>
        /// Gets the system monitor state sources by ids.
        /// </summary>
        /// <param name="ids">The ids.</param>
        public virtual List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids)
        {
            // The base version returns null for any ids.
            return null;
        }

        /// <summary>
        /// Gets the system monitor state sources by types.
        /// </summary>
        /// <param name="types">The types.</param>
        public virtual List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types)
        {
            // The base version returns null for any types.
            return null;
        }

        public virtual IEnumerable<FailoverServerInfo> GetAllFailoverServers()
        {
            // The base version returns null, not an empty sequence.
            return null;
        }

        /// <summary>
        /// The group list is fetched with a blocking call. Each group's data is then loaded on its
        /// own task. Results keep the order of viewGroupInfos because each task is stored at its
        /// group's index. If any load fails, the await rethrows. The token only prevents tasks that
        /// have not started yet.
        /// </summary>
        public virtual async Task<IList<ViewGroupDataInfo>> GetViewGroupsRecursiveAsync(CancellationToken cancellationToken)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }

            List<ViewGroupDataInfo> result = new List<ViewGroupDataInfo>();
            var viewGroupInfos = _serverService.GetViewGroups(LoginToken);
            Task<ViewGroupDataInfo>[] loadViewGroupTasks = new Task<ViewGroupDataInfo>[viewGroupInfos.Length];
            for (int i = 0; i < viewGroupInfos.Length; i++)
            {
                // Copied to a local on each iteration because the for variable i is shared by all
                // iterations. A lambda capturing i would read whatever value it holds when the
                // task runs.
                var vgi = viewGroupInfos[i];
                loadViewGroupTasks[i] = Task<ViewGroupDataInfo>.Factory.StartNew(() => GetViewGroupDataInfo(vgi), cancellationToken);
            }
            await Task.WhenAll(loadViewGroupTasks);
            // t.Result does not block here, because WhenAll has already completed every task.
            result = loadViewGroupTasks.Select(t => t.Result).ToList();
            return result;
        }

        /// <summary>
        /// Fetches one group's data, parses its XML when present and maps it into a
        /// ViewGroupDataInfo tree.
        /// </summary>
        private ViewGroupDataInfo GetViewGroupDataInfo(IViewGroupInfo vgi)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }
            var viewGroup = _serverService.GetViewGroupData(LoginToken, vgi.Id);
            // When the group has no XML, a new ViewGroupData is used instead of parsing.
            var viewGroupData = viewGroup.ViewGroupData.ViewGroupDataXml != null
                        ? VideoOS.Common.SharedComponent.ViewGroupData.CreateFromXML(viewGroup.ViewGroupData.ViewGroupDataXml.OuterXml)
                        : new VideoOS.Common.SharedComponent.ViewGroupData();
            var result = new ViewGroupDataInfo();

            // A name equal to PrivateViewGroupXPCOId, ignoring case, is replaced by
            // PrivateGroupIdentity; any other name is kept.
            var viewGroupName = viewGroup.ViewGroupInfo.Name.Equals(VMOViewerClientFacade.PrivateViewGroupXPCOId, StringComparison.OrdinalIgnoreCase)
                                    ? VMOViewerClientFacade.PrivateGroupIdentity
                                    : viewGroup.ViewGroupInfo.Name;

            // The description is empty and the time is DateTime.MinValue; only the id, name and
            // read-only flag come from the server.
            result.Data = new ViewGroupData(viewGroup.ViewGroupInfo.Id, viewGroupName, string.Empty, viewGroup.ViewGroupInfo.ReadOnly, DateTime.MinValue);
            result.Groups = PopulateViewGroups(viewGroupData.Groups);

            return result;
        }

        /// <summary>
        /// Together with PopulateViewGroup, recurses through the nested groups. Each level maps its
        /// subgroups, then its views, keeping the source order. Depth follows the nesting in the
        /// parsed XML.
        /// </summary>
        private static IList<GroupDataInfo> PopulateViewGroups(ReadOnlyCollection<VideoOS.Common.SharedComponent.GroupData> viewGroups)
        {
            var groups = new List<GroupDataInfo>();

            foreach (var viewGroup in viewGroups)
            {
                groups.Add(PopulateViewGroup(viewGroup));
            }

            return groups;
        }

        private static GroupDataInfo PopulateViewGroup(VideoOS.Common.SharedComponent.GroupData viewGroup)
        {
            var grouInfo = new GroupDataInfo();
            // The group keeps its id and raw PartialXML, with no further parsing.
            grouInfo.Data = new GroupData(viewGroup.Id, viewGroup.PartialXML);

            grouInfo.Groups = PopulateViewGroups(viewGroup.Groups);

            grouInfo.Views = PopulateViews(viewGroup.Views);

            return grouInfo;
        }

        /// <summary>
        /// Maps each view in order into a ViewData.
        /// </summary>
        private static IList<ViewData> PopulateViews(ReadOnlyCollection<VideoOS.Common.SharedComponent.ViewData> views)
        {
            var viewdatas = new List<ViewData>();

            foreach (var view in views)
            {
                viewdatas.Add(PopulateView(view));
            }

            return viewdatas;
        }

        private static ViewData PopulateView(VideoOS.Common.SharedComponent.ViewData view)
        {
            ViewData viewData;

            // View items are mapped only when ViewItemsInfo is present. Otherwise the constructor
            // without items is used.
            if (view.ViewItemsInfo != null)
            {
                viewData = new ViewData(view.Id, view.PartialXML, PopulateViewItems(view.ViewItemsInfo));
            }
            else
            {
                viewData = new ViewData(view.Id, view.PartialXML);
            }

            return viewData;
        }

        private static IList<ViewItemData> PopulateViewItems(ReadOnlyCollection<ViewItemInfo> viewItems)
        {
            var result = new List<ViewItemData>();
            foreach (var viewItem in viewItems)
            {
                result.Add(PopulateViewItem(viewItem));
            }

            return result;
        }

        /// <summary>
        /// Only the item id and its PartialXML are carried over.
        /// </summary>
        private static ViewItemData PopulateViewItem(ViewItemInfo viewItem)
        {
            ViewItemData viewItemData = new ViewItemData(viewItem.ViewItemData.Id, viewItem.ViewItemData.PartialXML);

            return viewItemData;
        }

        /// <summary>
        /// Runs synchronously: one blocking GetViewGroupData call per group, in order. It returns
        /// an already completed task.
        /// </summary>
        public virtual Task<IList<ViewGroupData>> GetViewGroupsAsync(CancellationToken cancellationToken)
        {
            if (_serverService == null)
            {
                throw new InvalidOperationException("ServerCommandService not initialized");
            }

            var viewGroupInfos = _serverService.GetViewGroups(LoginToken);
            var viewGroups = new List<IViewGroup>();
            foreach (var viewGroupInfo in viewGroupInfos)
            {
                var viewGroup = _serverService.GetViewGroupData(LoginToken, viewGroupInfo.Id);
                viewGroups.Add(viewGroup);
            }

            // Replaces the controller that the sub-group, view, create and update methods read.
            // Those methods depend on this call having populated it first.
            _viewContainerManager = new ViewGroupSerializationController(viewGroups);

            return Task.FromResult(_viewContainerManager.GetViewGroups());
        }

        public virtual Task<ViewGroupData> GetViewGroupAsync(Guid viewGroupId, CancellationToken cancellationToken)
        {
            // The base version returns a completed task whose result is null.
            return Task.FromResult<ViewGroupData>(null);
        }

        public virtual Task<GroupData> GetGroupAsync(Guid groupId, CancellationToken cancellationToken)
        {
            return Task.FromResult<GroupData>(null);
        }

        public virtual Task<ViewData> GetViewAsync(Guid viewId, CancellationToken cancellationToken)
        {
            return Task.FromResult<ViewData>(null);
        }

        public virtual Task<IList<GroupData>> GetSubGroupsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            // Answered from the controller built by GetViewGroupsAsync, with no server call.
            return Task.FromResult(_viewContainerManager.GetSubGroups(groupId));
        }

        public virtual Task<IList<ViewData>> GetViewsAsync(Guid groupId, CancellationToken cancellationToken)
        {
            // Answered from the controller built by GetViewGroupsAsync, with no server call.
            return Task.FromResult(_viewContainerManager.GetViews(groupId));
        }

        public virtual Task CreateViewAsync(Guid parentId, ViewData viewData, CancellationToken cancellationToken)
        {
            // The controller's result is passed to SetViewGroupData. The returned task is already
            // completed, so that work finishes before the caller awaits.
            SetViewGroupData(_viewContainerManager.CreateView(parentId, viewData));
            return Task.CompletedTask;
        }

        public virtual Task CreateGroupAsync(Guid parentId, GroupData groupData, CancellationToken cancellationToken)
        {
            // Same pattern: the controller adds the group, its result goes to SetViewGroupData,
            // and a completed task is returned.
            SetViewGroupData(_viewContainerManager.CreateGroup(parentId, groupData));
            return Task.CompletedTask;
        }

        public virtual Task UpdateGroupAsync(GroupData groupData, CancellationToken cancellationToken)
        {
            // Same pattern for an update; the work runs synchronously before the completed task is
            // returned.
            SetViewGroupData(_viewContainerManager.UpdateGroup(groupData));
            return Task.CompletedTask;
        }
    }
}
