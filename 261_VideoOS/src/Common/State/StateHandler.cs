/*
 * Start runs Run on a thread-pool task with a new cancellation token. Run builds a client through
 * CreateClient, opens a state session, subscribes with empty filter arrays and then calls
 * GetStates again and again. Every batch goes to Update, which merges it into the shared
 * collection under the static lock. An exception aborts the client and waits out the reconnect
 * delay before the outer loop opens a new session. Stop cancels the token, which ends both loops.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.ServiceModel;
using VideoOS.Common.Integration.StateServiceRef;
using VideoOS.Utilities.Diagnostics.Logging;

namespace VideoOS.Common.State
{
    /// <summary>
    /// Keeps <see cref="ObservableStatesCollection"/> up to date with the states that the management
    /// server's state service reports: between Start and Stop it holds a state session subscribed to
    /// the server and camera states and polls it for changes, opening a new session after an error.
    /// A state already held (same Id and StateType) is replaced, a new one is added.
    /// An OAuth login reaches the service's OAuth endpoint with the token cache's bearer token.
    /// </summary>
    public class StateHandler : IStateHandler
    {
        /// <summary>Held by every reader that copies the collection, and by the handler while it changes it.</summary>
        public static readonly object ObservableStatesCollectionLock = new object();

        /// <summary>The value of the login's authentication type (VideoOS.Common.AuthenticationType.Simple) that signs in with a basic user.</summary>
        private const int SimpleAuthenticationType = 3;
        /// <summary>
        /// Timeout argument of each GetStates call; the inner loop checks for cancellation only
        /// between calls, so a waiting poll delays seeing Stop.
        /// </summary>
        private const int GetStatesTimeoutMilliseconds = 10000;
        /// <summary>
        /// The wait uses the token's wait handle, so Stop cuts this pause short.
        /// </summary>
        private const int ReconnectDelayMilliseconds = 5000;

        private readonly Uri _serverUri;
        private readonly int _authenticationType;
        private readonly NetworkCredential _credential;
        private readonly ILogger _logger;
        private readonly ITokenCache _tokenCache;
        /// <summary>
        /// Set by Start and cleared by Stop; Start ignores a second call while it is set.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Leaves the token cache null, which makes CreateClient use the Basic or Windows bindings.
        /// </summary>
        public StateHandler(Uri serverUri, int authenticationType, NetworkCredential credential, ILogger logger)
        {
            _serverUri = serverUri;
            _authenticationType = authenticationType;
            _credential = credential;
            _logger = logger;
        }

        /// <summary>
        /// A non-null token cache makes CreateClient use the OAuth endpoint, so the authentication
        /// type and credential stay unset.
        /// </summary>
        public StateHandler(Uri serverUri, ITokenCache tokenCache, ILogger logger)
        {
            _serverUri = serverUri;
            _tokenCache = tokenCache;
            _logger = logger;
        }

        public ObservableCollection<IState> ObservableStatesCollection { get; } = new ObservableCollection<IState>();

        public void Start()
        {
            if (_cancellationTokenSource != null)
            {
                return;
            }

            _cancellationTokenSource = new CancellationTokenSource();
            // The token is captured first, so Run keeps watching this source even after Stop nulls
            // the field and a later Start creates another.
            CancellationToken token = _cancellationTokenSource.Token;
            Task.Run(() => Run(token));
        }

        public void Stop()
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = null;
        }

        private void Run(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                StateServiceClient client = CreateClient();
                try
                {
                    int sessionId = client.StartStateSession();
                    // The first states of each subscription are merged at once, before polling
                    // begins.
                    Update(client.SubscribeServerStates(sessionId, new int[0], new Guid[0]));
                    Update(client.SubscribeCameraStates(sessionId, new int[0], new Guid[0]));
                    while (!token.IsCancellationRequested)
                    {
                        Update(client.GetStates(sessionId, GetStatesTimeoutMilliseconds));
                    }

                    // Reached only when cancellation ends polling; the session is stopped before
                    // the channel closes.
                    client.StopStateSession(sessionId);
                    client.Close();
                }
                catch (Exception e)
                {
                    _logger.Log(true, "StateHandler: state service at " + client.Endpoint.Address + " failed: " + e.Message);
                    // Abort rather than Close, since the channel may be faulted after the
                    // exception.
                    client.Abort();
                    token.WaitHandle.WaitOne(ReconnectDelayMilliseconds);
                }
            }
        }

        private StateServiceClient CreateClient()
        {
            // With plain http, TransportCredentialOnly sends credentials without transport
            // encryption, and the OAuth binding uses no security at all.
            bool https = _serverUri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
            var binding = new BasicHttpBinding(https ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.TransportCredentialOnly)
            {
                MaxReceivedMessageSize = int.MaxValue
            };
            // Returns early, so the binding built above and the credential settings below go
            // unused here.
            if (_tokenCache != null)
            {
                var oauthClient = new StateServiceClient(new BasicHttpBinding(https ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None) { MaxReceivedMessageSize = int.MaxValue },
                    new EndpointAddress(new UriBuilder(_serverUri) { Path = "/ManagementServer/StateServiceOAuth.svc" }.Uri));
                oauthClient.Endpoint.EndpointBehaviors.Add(new BearerTokenBehaviour(_tokenCache));
                return oauthClient;
            }

            // For example, type 3 gives Basic with user name and password; any other value gives
            // Windows with the whole NetworkCredential.
            binding.Security.Transport.ClientCredentialType = _authenticationType == SimpleAuthenticationType ? HttpClientCredentialType.Basic : HttpClientCredentialType.Windows;
            var client = new StateServiceClient(binding, new EndpointAddress(new UriBuilder(_serverUri) { Path = "/ManagementServer/StateService.svc" }.Uri));
            if (_authenticationType == SimpleAuthenticationType)
            {
                // Both fields stay null when no credential was given.
                client.ClientCredentials.UserName.UserName = _credential?.UserName;
                client.ClientCredentials.UserName.Password = _credential?.Password;
            }
            else
            {
                client.ClientCredentials.Windows.ClientCredential = _credential;
            }

            return client;
        }

        private void Update(CurrentState[] states)
        {
            lock (ObservableStatesCollectionLock)
            {
                // A null batch counts as empty.
                foreach (CurrentState state in states ?? new CurrentState[0])
                {
                    var systemState = new SystemState { Id = state.Id, ParentId = state.ParentId, StateType = state.StateType, State = (int)state.State, TriggerValue = state.TriggerValue, UpdateDateTime = state.UpdateTime };
                    // The key is Id plus StateType, so one object can hold several states of
                    // different types; the search is linear.
                    IState held = ObservableStatesCollection.FirstOrDefault(s => s.Id == state.Id && s.StateType == state.StateType);
                    if (held == null)
                    {
                        ObservableStatesCollection.Add(systemState);
                    }
                    else
                    {
                        // Replacing by index keeps the item's position and raises a Replace change
                        // for observers instead of Remove and Add.
                        ObservableStatesCollection[ObservableStatesCollection.IndexOf(held)] = systemState;
                    }
                }
            }
        }
    }
}
