using ConfigurationInfo = VideoOS.Platform.SDK.Proxy.Server.ConfigurationInfo;
using System;
using System.ComponentModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using Calbevia.AxWrapper.Extensions;
using Calbevia.AxWrapper.Models;
using Calbevia.AxWrapper.ServerCommand;

namespace Calbevia.AxWrapper.ServiceClients
{
    /// <summary>
    /// Provides methods to work with the methods
    /// from Calbevia ServerCommandService (COMMAND OPS).
    /// </summary>
    internal class ServerCommandSession
        : CalbeviaServiceSession<ServerCommandServiceSoapClient>
    {
        #region Fields

        private ServerCommand.LoginInfo loginInfo;
        private Timer renewTokenTimer;
        private const string CLASS_LOGPREFIX = "[ServerCommandSession] ";
        #endregion

        #region Ctor/Dtor

        /// <summary>
        /// Prevents a default instance of the <see cref="ServerCommandSession"/> class from being created.
        /// </summary>
        protected ServerCommandSession()
        {
            // By default a token is renewed one minute before it expires.
            this.AutoRenewToken = true;
            this.RenewTokenLifeSpan = TimeSpan.FromMinutes(1);
        }

        public ServerCommandSession(ServerInfo serverInfo)
            : this()
        {
            this.ServerInfo = serverInfo;
            // BuildUrl throws ArgumentOutOfRangeException for an unsupported server type before
            // any binding or client is created.
            this.ServerUri = BuildUrl(serverInfo);

            var binding = CalbeviaServiceSession.BuildBasicHttpBinding();
            CalbeviaServiceSession.ConfigureBinding(binding, serverInfo);

            var endpointAddress = CalbeviaServiceSession.BuildEndpointAddress(ServerUri);

            var client = new ServerCommandServiceSoapClient(binding, endpointAddress);

            CalbeviaServiceSession.ConfigureEndpoint(client.Endpoint, ServerUri);
            CalbeviaServiceSession.ConfigureCredentials(client.ClientCredentials, serverInfo);

            this.SetClient(client);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Repeated calls do nothing. Close runs only when disposing, because it touches the
            // timer and raises events.
            if (this.IsDisposed) return;

            if (disposing)
            {
                this.Close();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the AutoRenewToken.
        /// Denotes if session should try to renew token automatically 
        /// before it expire. Defaults to true.
        /// </summary>
        public bool AutoRenewToken { get; set; }

        /// <summary>
        /// Gets or Sets a time span to subtract from lifespan of 
        /// token when scheduling RenewToken operation.
        /// This could for example be set to 10 seconds to make 
        /// sure you're not stepping out of session before
        /// renewal is complete.
        /// </summary>
        public TimeSpan RenewTokenLifeSpan { get; set; }

        /// <summary>
        /// Gets/Sets the LoginInfo object.
        /// </summary>
        internal ServerCommand.LoginInfo LoginInfo
        {
            get { return this.loginInfo; }
            // Assigning null when already null does nothing and raises no event. Assigning the
            // same instance again also does nothing, so the renewal timer is not re-armed.
            private set
            {
                if (this.loginInfo == null && value == null) return;
                if (this.loginInfo != value)
                {
                    // The old instance is detached first, which stops the timer, so no renewal
                    // fires for a token that has been replaced.
                    if (this.loginInfo != null) this.Detach(this.loginInfo);

                    this.loginInfo = value;

                    // NOTE: Fire event even when value == null
                    OnLoginInfoUpdated(value);
                }
            }
        }

        /// <summary>
        /// Determine if user is logged in or not 
        /// by checking if Login has been performed 
        /// and if user token hasn't expired.
        /// </summary>
        /// <returns>true if LoginInfo is available and
        /// current time hasn't passed TimeToLive.</returns>
        public virtual bool IsLoggedIn
        {
            get
            {
                // Local copies make every check use the same instance, even if LoginInfo changes
                // during the read.
                var loginInfo = this.LoginInfo;
                if (loginInfo == null) return false;

                if (String.IsNullOrEmpty(loginInfo.Token)) return false;

                DateTime expirationTime = GetExpirationTime(loginInfo);
                if (DateTime.Now > expirationTime) return false;

                return true;
            }
        }

        /// <summary>
        /// Gets the token used to authenticate method calls to VMS server.
        /// </summary>
        public string Token
        {
            get
            {
                var loginInfo = this.LoginInfo;
                return loginInfo?.Token;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the login operation has been completed.
        /// </summary>
        public event EventHandler<LoginEventArgs> LoginCompleted;

        /// <summary>
        /// Happens before token is renewed. 
        /// Allows callers to do necessary operations to make sure 
        /// that session is done with critical operations.
        /// </summary>
        public event EventHandler<CancelEventArgs> TokenRenewing;

        /// <summary>
        /// Happens when token is updated.
        /// </summary>
        public event EventHandler TokenUpdated;
        #endregion

        #region Publics methods

        /// <summary>
        /// Dispose current session object to release 
        /// client subscription from session.
        /// </summary>
        public void Close()
        {
            // Clearing LoginInfo stops the timer and raises TokenUpdated with a null Token; the
            // timer is then disposed and dropped, so a later login creates a new one.
            this.LoginInfo = null;

            if (this.renewTokenTimer != null)
            {
                this.renewTokenTimer.LoggedSafeDispose();
                this.renewTokenTimer = null;
            }
        }

        /// <summary>
        /// Calls the <see cref="ServerCommandServiceSoapClient.Login"/>
        /// method in a syncronous manner with credentials set from
        /// UserName and Password properties.
        /// </summary>
        public void Login()
        {
            this.GuardLoginOperation();

            var loginArgs = new LoginEventArgs()
            {
                ServerInfo = this.ServerInfo
            };

            var request = this.CreateLoginRequest();

            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX
                    + "Starting login: [ServerInfo={0}, LoginRequest={1}]",
                    loginArgs.ServerInfo, request);

            // Synchronous call, event handled below
            var response = this.Client.Login(request);
            // This is reached only when Client.Login returns; if it throws, LoginInfo stays
            // unchanged and LoginCompleted is not raised.
            this.OnLoginCompleted(response, loginArgs);
        }

        /// <summary>
        /// Calls the <see cref="ServerCommandServiceSoapClient.Login"/>
        /// method in an asyncronous manner with credentials set from
        /// UserName and Password properties.
        /// </summary>
        /// <param name="userState">State to forward to called method
        /// when login operation has completed.</param>
        /// <returns>A Task with Result of type LoginEventArgs.<para />
        /// Event arguments that will be returned have Result and
        /// UserState set.
        /// </returns>
        /// <seealso cref="ServerCommandServiceSoapClient.LoginAsync(LoginRequest)"/>
        public Task<LoginEventArgs> LoginAsync(object userState = null)
        {
            this.GuardLoginOperation();

            // The continuation handles failures itself, so the returned task completes normally
            // and the outcome is read from the returned LoginEventArgs.
            return this.LoginRequestAsync(userState)
                .ContinueWith(this.OnLoginAsyncCompleted);
        }

        /// <summary>
        /// Calls the <see cref="ServerCommandServiceSoapClient.Login"/>
        /// method in an asyncronous manner with credentials set from
        /// UserName and Password properties.
        /// </summary>
        /// <param name="userState">State to forward to called method
        /// when login operation has completed.</param>
        /// <returns>A Task with Result of type LoginEventArgs.<para />
        /// Event arguments that will be returned have Result and
        /// UserState set.
        /// </returns>
        /// <seealso cref="ServerCommandServiceSoapClient.BeginLogin(LoginRequest, AsyncCallback, object)"/>
        /// <seealso cref="ServerCommandServiceSoapClient.EndLogin(IAsyncResult)"/>
        internal Task<LoginResponse> LoginRequestAsync(object userState = null)
        {
            this.GuardLoginOperation();

            var request = this.CreateLoginRequest();
            // The client is captured so Begin and End run on the same instance even if the
            // session's client is replaced meanwhile.
            var client = this.Client;

            var loginArgs = new LoginEventArgs()
            {
                ServerInfo = this.ServerInfo,
                UserState = userState
            };

            var state = new LoginAsyncState()
            {
                Client = client,
                Request = request,
                LoginArgs = loginArgs,
                UserState = userState
            };

            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX
                    + "Starting async login (LoginAsyncCore): " +
                    "[ServerInfo={0}, LoginRequest={1}]",
                    loginArgs.ServerInfo, request);

            return Task.Factory.FromAsync(
                client.BeginLogin,
                client.EndLogin,
                request,
                state);
        }

        internal ConfigurationInfo GetConfigurationInfo()
        {
            this.GuardLoggedIn();

            var request = new GetConfigurationRequest(this.Token);

            var response = this.Client.GetConfiguration(request);

            return response.GetConfigurationResult;
        }

        public ProductInfo GetProductInfo()
        {
            this.GuardLoggedIn();

            var request = new GetProductInfoRequest();

            var response = this.Client.GetProductInfo(request);

            return response.GetProductInfoResult;
        }

        internal Task<GetConfigurationResponse> GetConfigurationAsync(object userState = null)
        {
            this.GuardLoggedIn();

            this.GuardNoEnterprise();

            var request = new GetConfigurationRequest(this.Token);
            var client = this.Client;

            return Task.Factory.FromAsync(
                client.BeginGetConfiguration,
                client.EndGetConfiguration,
                request, userState);
        }

        internal Task<ConfigurationInfo> GetConfigurationInfoAsync(object userState = null)
        {
            this.GuardLoggedIn();

            this.GuardNoEnterprise();

            var request = new GetConfigurationRequest(this.Token);
            var client = this.Client;

            return Task.Factory.FromAsync(
                client.BeginGetConfiguration,
                this.GetConfigurationCompleted,
                request, userState);
        }

        /// <summary>
        /// Renews the token by starting a new asynchronous login
        /// operation, unless a <see cref="TokenRenewing"/> handler
        /// cancels the renewal.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// when server doesn't require login.</exception>
        public void RenewToken()
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX
                    + "RenewToken called.");

            // Ask if it's OK to proceed
            var e = new CancelEventArgs(false);
            // If a handler cancels, no login starts, and because the timer fires only once,
            // automatic renewal stops until LoginInfo is replaced.
            this.TokenRenewing.FireEvent(this, e);
            if (e.Cancel) return;

            this.StartLoginAsync();
        }

        /// <summary>
        /// Starts a new Login operation as TAP-Task.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// when server doesn't require login.</exception>
        public void StartLoginAsync(object userState = null)
        {
            this.GuardLoginOperation();

            var request = this.CreateLoginRequest();

            var loginArgs = new LoginEventArgs()
            {
                ServerInfo = this.ServerInfo,
                UserState = userState
            };

            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX
                    + "Starting async login (StartLoginAsync): " +
                    "[ServerInfo={0}, LoginRequest={1}]",
                    loginArgs.ServerInfo, request);

            // This is the event-based call; its completion arrives in
            // ServerCommandClient_LoginCompleted with loginArgs as the user state.
            this.Client.LoginAsync(request, loginArgs);
        }
        #endregion

        #region Non-Public methods

        /// <summary>
        /// Creates a new login request with InstanceId
        /// and Token set.
        /// </summary>
        /// <returns>LoginRequest with initialized properties.</returns>
        private LoginRequest CreateLoginRequest()
        {
            // The current token is sent, so a renewal carries the existing token; on the first
            // login it is null.
            return new LoginRequest(this.InstanceId, this.Token);
        }

        /// <summary>
        /// Attaches to application events in a safe way.
        /// Automatic token renewal may be initiated from this method.
        /// </summary>
        /// <param name="info"></param>
        private void Attach(ServerCommand.LoginInfo info)
        {
            info.PropertyChanged += this.LoginInfo_PropertyChanged;

            // Due time is expiry minus RenewTokenLifeSpan minus now: with expiry 10 minutes away
            // and the default one minute, renewal fires in 9 minutes.
            var lifespan = GetExpirationTime(info)
                - this.RenewTokenLifeSpan
                - DateTime.Now;
            if (lifespan < TimeSpan.Zero) lifespan = TimeSpan.Zero;

            // A period of -1 ms makes the timer fire once; it is armed again only when a new
            // LoginInfo instance is attached.
            var disabled = TimeSpan.FromMilliseconds(-1);
            if (this.renewTokenTimer == null)
            {
                this.renewTokenTimer = new Timer(
                    this.RenewTokenTimer_Invoke, null,
                    lifespan, disabled);
            }
            else
            {
                this.renewTokenTimer.Change(lifespan, disabled);
            }
        }

        /// <summary>
        /// Detach from application events.
        /// Does nothing if event handler isn't specified.
        /// </summary>
        /// <param name="info">LoginInfo instance to detach from.</param>
        private void Detach(ServerCommand.LoginInfo info)
        {
            // The timer is stopped but kept, so the next Attach reuses it through Change.
            if (this.renewTokenTimer != null)
                this.renewTokenTimer.Change(-1, -1);
            info.PropertyChanged -= this.LoginInfo_PropertyChanged;
        }

        /// <summary>
        /// Attaches login completed event handlers.
        /// </summary>
        /// <param name="client"></param>
        protected override void AttachClient(ServerCommandServiceSoapClient client)
        {
            base.AttachClient(client);

            // Catch async login events
            client.LoginCompleted += this.ServerCommandClient_LoginCompleted;
        }

        /// <summary>
        /// Detaches login completed event handlers.
        /// </summary>
        /// <param name="client"></param>
        protected override void DetachClient(ServerCommandServiceSoapClient client)
        {
            client.LoginCompleted -= this.ServerCommandClient_LoginCompleted;

            base.DetachClient(client);
        }

        /// <summary>
        /// Throws exception unless user has logged in successfully.
        /// </summary>
        private void GuardLoggedIn()
        {
            if (!this.IsLoggedIn)
                throw new InvalidOperationException(
                    "Login before calling this method.");
        }

        private void GuardNoEnterprise()
        {
            if (this.ServerInfo.IsEnterprise)
                throw new InvalidOperationException(
                    "Unable to use GetConfiguration with " +
                    "Calbevia Enterprise editions.");
        }

        /// <summary>
        /// Guards that login operation can occur for
        /// current server instance.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// When login operation isn't allowed.</exception>
        protected virtual void GuardLoginOperation()
        {
            // Subclasses may override this to allow or forbid login under other conditions.
            if (this.ServerInfo.AuthenticationMode == AuthenticationMode.Unknown)
                throw new InvalidOperationException(
                    "Cannot login when AuthenticationType isn't set.");
        }

        private ConfigurationInfo GetConfigurationCompleted(IAsyncResult asyncResult)
        {
            var response = this.Client.EndGetConfiguration(asyncResult);

            return response.GetConfigurationResult;
        }

        /// <summary>
        /// Called when async login operation has completed.
        /// </summary>
        /// <param name="task">Task return value.</param>
        /// <returns>Login event arguments.</returns>
        protected LoginEventArgs OnLoginAsyncCompleted(Task<LoginResponse> task)
        {
            // The cast holds because LoginRequestAsync passes a LoginAsyncState as the state
            // object, not the caller's userState.
            var asyncState = (LoginAsyncState)task.AsyncState;
            var args = asyncState.LoginArgs;

            args.UpdateFrom(args.Task ?? task);

            // Response is set only on success; reading Result on a faulted or cancelled task would
            // throw. Otherwise the null response clears LoginInfo.
            if (task.Status == TaskStatus.RanToCompletion)
            {
                asyncState.Response = task.Result;
            }

            this.OnLoginCompleted(asyncState.Response, args);

            return args;
        }

        /// <summary>
        /// Called when login operation has completed.
        /// Provides a central location for updating internal stated
        /// and calling event handlers.
        /// </summary>
        /// <param name="response">Login operation results.</param>
        /// <param name="args">Event arguments to provide 
        /// on login completion.</param>
        protected void OnLoginCompleted(LoginResponse response,
            LoginEventArgs args)
        {
            ServerCommand.LoginInfo info = null;
            if (response != null)
                info = response.LoginResult;

            this.OnLoginCompleted(info, args);
        }

        /// <summary>
        /// Called when login operation has completed.
        /// Provides a central location for updating internal stated
        /// and calling event handlers.
        /// </summary>
        /// <param name="loginInfo">LoginInfo object to use for
        /// authentication in other calls.</param>
        /// <param name="args">Event arguments to provide 
        /// on login completion.</param>
        protected void OnLoginCompleted(
            ServerCommand.LoginInfo loginInfo,
            LoginEventArgs args)
        {
            if (Log.Verbose)
                Log.WriteJsonLine(CLASS_LOGPREFIX
                    + "OnLoginCompleted: " +
                    "[LoginInfo={0}, LoginEventArgs={1}]",
                    loginInfo, args);

            if (loginInfo != null)
            {
                this.LoginInfo = loginInfo;
            }
            else
            {
                this.LoginInfo = null;
            }

            // Update Status
            if (args.Status < AsyncTaskStatus.RanToCompletion)
            {
                if (args.HasException)
                {
                    args.Status = AsyncTaskStatus.Faulted;
                }
                else
                {
                    args.Status = AsyncTaskStatus.RanToCompletion;
                }
            }

            // Update Result
            if (this.IsLoggedIn)
            {
                args.Result = LoginStatus.LoggedIn;
            }
            else if (args.Result == LoginStatus.None)
            {
                args.Result = LoginStatus.NotAuthorized;
            }

            this.LoginCompleted.FireEvent(this, args);
        }

        /// <summary>
        /// Occurs when LoginInfo instance is completely changed.
        /// </summary>
        /// <param name="info">LoginInfo object that 
        /// has been updated or null when the object
        /// has been disposed or removed.</param>
        /// <remarks>
        /// There's no call to OnTokenUpdated in setter of LoginInfo,
        /// that's why it will be called separately from here.
        /// </remarks>
        private void OnLoginInfoUpdated(ServerCommand.LoginInfo info)
        {
            // Attach arms the renewal timer before TokenUpdated is raised, so handlers already see
            // the new schedule.
            if (info != null)
                this.Attach(info);

            this.OnTokenUpdated();
        }

        /// <summary>
        /// Occurs when Token property has been updated. 
        /// That could happen when object has completely been
        /// changed or Token property has fired event itself.
        /// </summary>
        private void OnTokenUpdated()
        {
            this.TokenUpdated.FireEvent(this, EventArgs.Empty);
        }

        private void LoginInfo_PropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            // A Token change inside the same LoginInfo instance only raises TokenUpdated; it does
            // not re-arm the renewal timer.
            if (e.PropertyName == "Token")
            {
                this.OnTokenUpdated();
            }
        }

        /// <summary>
        /// This runs on a thread-pool thread. AutoRenewToken is read when the timer fires, so
        /// switching it off after arming still skips the renewal.
        /// </summary>
        private void RenewTokenTimer_Invoke(object state)
        {
            if (this.AutoRenewToken)
                this.RenewToken();
        }

        /// <summary>
        /// Every Client.LoginAsync call must pass a LoginEventArgs as user state, as
        /// StartLoginAsync does, or the cast below throws.
        /// </summary>
        private void ServerCommandClient_LoginCompleted(object sender,
            LoginCompletedEventArgs e)
        {
            if (e.Error != null)
                Log.WriteLine(CLASS_LOGPREFIX
                    + "ServerCommandClient_LoginCompleted" +
                    " login error: {0}", e.Error);

            var args = (LoginEventArgs)e.UserState;

            args.UpdateFrom((AsyncCompletedEventArgs)e);

            LoginResponse response = null;

            // The generated e.Result throws when the call failed or was cancelled, so it is read
            // only after a successful status; any exception is kept in args.
            if (args.Status == AsyncTaskStatus.RanToCompletion)
            {
                try
                {
                    response = e.Result;
                }
                catch (Exception ex)
                {
                    Log.WriteLine(CLASS_LOGPREFIX
                        + "ServerCommandClient_LoginCompleted" +
                        " exception: {0}", ex);

                    args.Exception = ex;
                }
            }

            // A failed renewal reaches this with a null response, which clears LoginInfo, so the
            // session counts as logged out and TokenUpdated fires.
            this.OnLoginCompleted(response, args);
        }
        #endregion

        #region Static methods

        public static Uri BuildUrl(ServerInfo serverInfo)
        {
            var scheme = serverInfo.SecureConnection ? ConnectionScheme.Https : ConnectionScheme.Http;
            return BuildUrl(serverInfo.ServerType, serverInfo.HostName, serverInfo.Port, scheme);
        }

        /// <summary>
        /// Builds a URL to use when connecting to the server 
        /// supplying Command Service.
        /// </summary>
        /// <returns>Base URL with correct connection scheme, host and port.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// When current <see cref="ServerType"/> isn't supported.
        /// </exception>
        /// <exception cref="UriFormatException">
        /// When URL couldn't be built with current settings.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// When connection scheme isn't supported.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// When <see cref="Uri"/> was null and could not be built.
        /// </exception>
        public static Uri BuildUrl(ServerType serverType, string host, int port, ConnectionScheme scheme)
        {
            // Port 0 or below falls back to the default for the server type. For example,
            // Corporate, host "vms", port 0 and Http give http on port 80 with path
            // /ServerAPI/ServerCommandService.asmx.
            var builder = new UriBuilder
            {
                Scheme = CalbeviaServiceSession.GetUriScheme(scheme),
                Host = host,
                Port = port > 0 ? port : (scheme == ConnectionScheme.Https ? 443 : GetDefaultPort(serverType)),
                Path = GetServicePath(serverType),
            };

            return builder.Uri;
        }

        public const int DefaultPort = 80;

        /// <summary>
        /// ServerType is a flag set, and only the exact combinations listed are accepted; Recorder
        /// alone or any other mix throws.
        /// </summary>
        public static int GetDefaultPort(ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Corporate:
                case ServerType.Enterprise:
                case ServerType.Corporate | ServerType.Recorder:
                case ServerType.Enterprise | ServerType.Recorder:
                    return DefaultPort;

                default:
                    throw new ArgumentOutOfRangeException("serverType");
            }
        }

        /// <summary>
        /// TimeToLive is in microseconds and a tick is 100 ns, so one microsecond is 10 ticks:
        /// 3,600,000,000 µs gives 36,000,000,000 ticks, which is one hour after RegistrationTime.
        /// </summary>
        internal static DateTime GetExpirationTime(ServerCommand.LoginInfo loginInfo)
        {
            var duration = TimeSpan.FromTicks(loginInfo.TimeToLive.MicroSeconds * 10);
            return loginInfo.RegistrationTime + duration;
        }

        internal static TimeSpan GetRemainingTimeSpan(ServerCommand.LoginInfo loginInfo)
        {
            var expiryDate = GetExpirationTime(loginInfo);
            return expiryDate - DateTime.Now;
        }

        public const string ServicePath_Corporate = "/ServerAPI/ServerCommandService.asmx";
        public const string ServicePath_Enterprise = "/ServerCommandService/ServerCommandService.asmx";

        /// <summary>
        /// This is evaluated for every URL, so an unsupported type throws here even when an
        /// explicit port is given.
        /// </summary>
        public static string GetServicePath(ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Corporate:
                case ServerType.Corporate | ServerType.Recorder:
                    return ServicePath_Corporate;

                case ServerType.Enterprise:
                case ServerType.Enterprise | ServerType.Recorder:
                    return ServicePath_Enterprise;
                
                default:
                    throw new ArgumentOutOfRangeException("serverType");
            }
        }
        #endregion

        private class LoginAsyncState
        {
            public ServerCommandServiceSoapClient Client { get; set; }

            public LoginRequest Request { get; set; }

            public LoginEventArgs LoginArgs { get; set; }

            public object UserState { get; set; }

            public LoginResponse Response { get; set; }
        }
    }
}
