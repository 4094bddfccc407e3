/*
 * Manages one server login session. Login calls the subclass LoginService and turns transport,
 * security and fault errors into DRARIVEL exceptions. On success, NewTokenAquired arms a renewal
 * timer, stores the token and its expiry in the system's LoginSettings and posts a
 * LoginTokenChangedIndication message. The timer's callback comes from subclasses, and an
 * asynchronous renewal ends in ServerCommandServiceLoginCompleted, which either repeats the
 * success path or calls NewTokenNotAquired to retry at a fixed interval. Login creates the timer
 * before any token is handled, and Logout disposes it so the next Login builds a fresh one.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;

using VideoOS.IdentityServer.Common.Exceptions;

using VideoOS.Platform.Login;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Base for server logins: owns the access token, the renewal timer and the logged-in flag, and
    /// turns transport and fault errors from a login into DRARIVEL exceptions. Subclasses supply
    /// LoginService, LogoutService and TokenExpireTimer_Callback.
    /// </summary>
    internal abstract class LoginServerBase
    {
        internal ISystemInfo _systemInfo;
        private ILoginInfo _loginInfo;
        private readonly Guid _instanceId;
        private Timer _tokenExpireTimer;

        /// <summary>
        /// Set true only by NewTokenAquired and ServerCommandServiceLoginCompleted. Login returns
        /// it, so a login that yields no LoginInfo reports false.
        /// </summary>
        private bool _loggedIn;
        /// <summary>
        /// Volatile so that a write on one thread, such as a timer callback, is seen by other
        /// threads. This class only ever clears it, in both token outcome methods.
        /// </summary>
        internal volatile bool LoginInProgress;

        public virtual ILoginInfo LoginInfo
        {
            get => _loginInfo;
            set => _loginInfo = value;
        }

        internal Guid InstanceGuid => _instanceId;

        public virtual ServerTypes ServerType { get; set; }

        public int ServerVersion { get; set; }

        public virtual UserContext UserContext { get; set; }

        internal bool UsingLogin { get; set; }

        public bool AutoReconnect { get; set; }

        public virtual System.Exception LastException => null;

        /// <summary>
        /// Starts with a LoginInfo that holds an empty token, so LoginInfo is non-null before the
        /// first login. The instance id is fixed here and passed to every LoginService and
        /// LogoutService call.
        /// </summary>
        protected LoginServerBase()
        {
            _loginInfo = new global::VideoOS.Common.Proxy.Server.WCF.Net.LoginInfo
            {
                Token = ""
            };
            _instanceId = Guid.NewGuid();
        }

        public virtual bool Login(Uri uri)
        {
            if (_loggedIn)
            {
                EnvironmentManager.Instance.Log(false, "LoginServerBase", "Login called while already logged-in ?");
            }
            _loggedIn = false;
            try
            {
                // The timer must exist before the token arrives so NewTokenAquired has something
                // to arm. A timer left from an earlier call is reused.
                CreateTokenTimer();
                // The base LoginService returns null. NewTokenAquired then returns early,
                // _loggedIn stays false and Login returns false.
                LoginInfo = LoginService(_instanceId, "");
                GetGuidAndName();
            }
            catch (WebException webException)
            {
                //no server at address
                var webResponse = webException.Response as HttpWebResponse;

                // A 401 reply means a server answered but rejected the credentials. Any other
                // WebException, including one with no response, is reported as no server at the
                // host.
                if (webResponse != null
                    && webResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    //Server found at address, but the user was not authorized
                    throw new InvalidCredentialsDRARIVELException(uri.DnsSafeHost);
                }

                throw new ServerNotFoundDRARIVELException(uri.DnsSafeHost);
            }
            catch (System.ServiceModel.Security.MessageSecurityException ex)
            {
                // MessageSecurityException, SecurityNegotiationException and FaultException derive
                // from CommunicationException, so they must be caught before the general
                // CommunicationException handler below.
                throw new InvalidCredentialsDRARIVELException(GetExceptionMessageWithHostName(ex, uri), ex);
            }
            catch (System.ServiceModel.Security.SecurityNegotiationException)
            {
                throw new InvalidCredentialsDRARIVELException(uri.DnsSafeHost);
            }
            catch (System.ServiceModel.FaultException fe)
            {
                // Fault codes 50000 and 51000 map to invalid credentials and 51100 to missing dual
                // authorization. Any other code keeps the server's message.
                switch (fe.Code.Name)
                {
                    case "50000":
                    case "51000":
                        throw new InvalidCredentialsDRARIVELException(uri.DnsSafeHost);
                    case "51100":
                        throw new NotDualAuthorizedDRARIVELException(fe.Message);
                    default:
                        throw new DRARIVELException(fe.Message, fe);
                }
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // An inner IdpException is converted by IdpExceptionsHelper. Otherwise, a wrapped
                // WebException with a 401 reply means bad credentials, and anything else becomes a
                // general DRARIVELException. Each message carries the host name.
                if (!(ex.InnerException is IdpException idpException))
                {
                    HttpWebResponse webResponse = (ex.InnerException as WebException)?.Response as HttpWebResponse;
                    if (webResponse != null && webResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new InvalidCredentialsDRARIVELException(GetExceptionMessageWithHostName(ex, uri), ex);
                    }
                    throw new DRARIVELException(GetExceptionMessageWithHostName(ex, uri), ex);
                }
                throw IdpExceptionsHelper.ConvertToDRARIVELException(GetExceptionMessageWithHostName(ex, uri), idpException);
            }
            // Reached only when no exception escaped. This call sets _loggedIn and arms the timer
            // from the new token's lifetime.
            NewTokenAquired();

            UsingLogin = _loggedIn;
            return _loggedIn;
        }

        private static string GetExceptionMessageWithHostName(System.Exception ex, Uri uri)
        {
            var newLine = System.Environment.NewLine;
            // Example: message "Timeout" and host server1 give "Timeout", a line break, then "Host
            // name: server1".
            var message = $"{ex.Message}{newLine}Host name: {uri.DnsSafeHost}";
            return message;
        }

        public virtual bool IsLoggedIn()
        {
            return _loggedIn;
        }

        public virtual void Logout()
        {
            // Runs in this order: the server is told the token is finished, an OAuth server's
            // cached identity token is dropped, then the timer is stopped so no renewal fires
            // after logout.
            if (LoginInfo != null)
            {
                LogoutService(_instanceId, LoginInfo.Token);
            }

            ServerTypeCache.ServerInfo serverInfo = ServerTypeCache.TryGet(_systemInfo.Uri);
            if (serverInfo != null && serverInfo.IsOAuthServer)
            {
                EnvironmentManager.Instance.Log(false,
                    "LoginServerBase.Logout",
                    $"Setting IdentityToken = null for instance={_systemInfo.LoginSettings.InstanceGuid}");
                _systemInfo.LoginSettings.IdentityTokenCache?.Dispose();
                _systemInfo.LoginSettings.IdentityTokenCache = null;
            }

            DisposeTokenTimer();
            _loggedIn = false;
        }

        /// <summary>
        /// Completion handler for an asynchronous login. Any error, whether it comes in the event
        /// args or is raised while handling the result, clears the token, marks the session logged
        /// out and schedules a retry through NewTokenNotAquired.
        /// </summary>
        internal void ServerCommandServiceLoginCompleted(object sender, ILoginCompletedEventArgs e)
        {
            try
            {
                ValidateAsyncResponse(e);
                LoginInfo = e.Result;
                NewTokenAquired();
                _loggedIn = true;
            }
            catch (System.Exception ex)
            {
                LoginInfo.Token = "";
                _loggedIn = false;
                Trace.WriteLine(ex.GetType() + ": " + ex.Message + "\n" + ex.StackTrace);
                NewTokenNotAquired();
            }
        }

        /// <summary>
        /// Rethrows the error carried by the completion args so the caller's catch handles it like
        /// a synchronous failure.
        /// </summary>
        private static void ValidateAsyncResponse(IAsyncCompletedEventArgs asyncCompletedEventArgs)
        {
            if (asyncCompletedEventArgs.Error != null)
            {
                throw asyncCompletedEventArgs.Error;
            }
        }

        /// <summary>
        /// These base versions return null, do nothing or report false. Subclasses override them to
        /// talk to a real server.
        /// </summary>
        internal virtual ILoginInfo LoginService(Guid instanceGuid, string currentToken)
        {
            return null;
        }

        internal virtual void LogoutService(Guid instanceGuid, string currentToken)
        {
        }

        public virtual bool IsServerAvailable(Uri uri)
        {
            return false;
        }

        public virtual void GetGuidAndName()
        {
        }

        internal virtual void TokenExpireTimer_Callback(object state)
        {
        }

        /// <summary>
        /// Creates the timer disarmed. It fires only after NewTokenAquired, NewTokenNotAquired or
        /// RequestNewToken sets a due time.
        /// </summary>
        internal void CreateTokenTimer()
        {
            if (_tokenExpireTimer == null)
            {
                _tokenExpireTimer = new Timer(TokenExpireTimer_Callback);
                _tokenExpireTimer.Change(-1, -1);
            }
        }

        internal void DisposeTokenTimer()
        {
            // Disarming before disposing, then clearing the field, lets CreateTokenTimer build a
            // new timer on the next Login.
            if (_tokenExpireTimer != null)
            {
                _tokenExpireTimer.Change(-1, -1);
                _tokenExpireTimer.Dispose();
                _tokenExpireTimer = null;
            }
        }

        internal void NewTokenAquired()
        {
            if (LoginInfo == null)
            {
                return;
            }

            // TimeToLive is in microseconds, so dividing by 1000 gives milliseconds. Renewal is
            // due at the later of two points: five minutes (300000 ms) before expiry, or the
            // configured fraction of the lifetime. Example: a one-hour lifetime is 3600000 ms, and
            // five minutes before that is 3300000 ms. With a fraction of 0.8 the other term is
            // 2880000 ms, so renewal comes after 3300000 ms.
            long ticksFromNow = LoginInfo.TimeToLive.MicroSeconds;
            long fiveMinutesBefore = ticksFromNow / 1000 - 300000;
            long tokenPreRenewalTimeBeforeExpiring = (long)(ticksFromNow / 1000 * SystemInfo.TokenPreRenewalPercentageBeforeExpiring);
            long millisecondsUntilNextTokenRenewal = Math.Max(fiveMinutesBefore, tokenPreRenewalTimeBeforeExpiring);

            // After the first firing the timer repeats at TokenRetryInterval until a new token
            // re-arms it.
            _tokenExpireTimer?.Change(millisecondsUntilNextTokenRenewal, SystemInfo.TokenRetryInterval);
            LoginInProgress = false;
            _loggedIn = true;

            if (_systemInfo != null)
            {
                if (_loginInfo.RegistrationTime.Kind == DateTimeKind.Local)
                {
                    // Expiry is registration time plus lifetime, where one microsecond is 10
                    // DateTime ticks. A local registration time is converted to UTC and other
                    // kinds are kept, and NewTokenNotAquired compares this value with
                    // DateTime.UtcNow.
                    _systemInfo.LoginSettings.TokenTimeToLive =
                        new DateTime(_loginInfo.RegistrationTime.Ticks + _loginInfo.TimeToLive.MicroSeconds * 10, _loginInfo.RegistrationTime.Kind).ToUniversalTime();
                }
                else
                {
                    _systemInfo.LoginSettings.TokenTimeToLive =
                        new DateTime(_loginInfo.RegistrationTime.Ticks + _loginInfo.TimeToLive.MicroSeconds * 10, _loginInfo.RegistrationTime.Kind);
                }
                _systemInfo.LoginSettings.Token = LoginInfo.Token;

                if (_systemInfo.LoginSettings.IdentityTokenCache == null)
                {
                    EnvironmentManager.Instance.Log(false, "LoginServerbase", $"New token posted - Server: {_systemInfo.Name}, IdentityTokenCache is null");
                }
            }

            EnvironmentManager.Instance.Log(false, "LoginServerbase", $"New token posted - Server: {_systemInfo.Name}");
            EnvironmentManager.Instance.PostMessage(new Messaging.Message(Messaging.MessageId.System.LoginTokenChangedIndication,
                                                                          _systemInfo.LoginSettings));
        }

        internal void NewTokenNotAquired()
        {
            LoginInProgress = false;
            _loggedIn = false;
            if (_systemInfo != null)
            {
                if (_tokenExpireTimer != null)
                {
                    _tokenExpireTimer.Change(SystemInfo.TokenRetryInterval, SystemInfo.TokenRetryInterval);
                }
                else
                {
                    EnvironmentManager.Instance.Log(false, "LoginCompleted null Timer", "");
                }

                // The stored token is cleared, and the change announced, only once its recorded
                // expiry has passed. Before that the old token is kept. The empty-token check
                // means the message goes out once rather than on every failed retry.
                if (DateTime.UtcNow.Ticks > _systemInfo.LoginSettings.TokenTimeToLive.Ticks)
                {
                    if (_systemInfo.LoginSettings.Token != "")
                    {
                        _systemInfo.LoginSettings.Token = "";
                        EnvironmentManager.Instance.Log(false, "LoginServerBase",
                                                        $"{DateTime.Now.ToShortTimeString()}: New token NOT Received -- Server: {_systemInfo.Name}");
                        EnvironmentManager.Instance.PostMessage(new Messaging.Message(Messaging.MessageId.System.LoginTokenChangedIndication,
                                                                                      _systemInfo.LoginSettings));
                    }
                }
            }
        }

        public void RequestNewToken()
        {
            if (_tokenExpireTimer != null)
            {
                // Forces a renewal one second from now, then repeats at TokenRetryInterval until a
                // new token re-arms the timer.
                _tokenExpireTimer.Change(1000, SystemInfo.TokenRetryInterval);
            }
            else
            {
                EnvironmentManager.Instance.Log(false, "LoginCompleted null Timer", "");
            }
        }

        /// <summary>
        /// GetSequences and SetCustomSettingGlobal throw NotImplementedException, and PTZMove and
        /// RegisterIntegration do nothing. Subclasses that support these operations override them.
        /// </summary>
        public virtual SequenceCollection GetSequences(Guid deviceId, DateTime time,
                                                       TimeSpan minutesBefore, int maxCountBefore,
                                                       TimeSpan minutesAfter, int maxCountAfter, Guid seqType)
        {
            throw new NotImplementedException("Get Sequences via LoginServer...");
        }

        public virtual void PTZMove(Guid deviceGuid, string direction)
        {
        }

        public virtual void SetCustomSettingGlobal(Guid id, XmlNode xml, int version, bool global)
        {
            throw new NotImplementedException();
        }

        public virtual void RegisterIntegration(
            string instanceId,
            Guid integrationId,
            string integrationName,
            string version,
            string manufacturerName)
        {
        }
    }
}
