/*
 * Reads and updates a log configuration service's log retention settings and its legacy-interface
 * logging flag, which the service exposes as anonymous logging. Each operation has a tokenless
 * overload and a token overload. The tokenless one first asks QueryToken for a token from the
 * current login. If it gets one, it delegates to the token overload, which uses the token service
 * client. Otherwise it calls the plain service client. Both paths go through their wrapper's
 * CallWithRetryAsync, and the handler holds no state beyond the three fields set at construction.
 */
using System.Threading.Tasks;
using VideoOS.LogServer.Communication.CommunicationFactory;
using VideoOS.LogServer.Communication.LogConfigurationServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.LogConfiguration
{
    internal class LogConfigurationHandler : ILogConfigurationHandler
    {
        private readonly ClientWrapper<LogConfigurationServiceClient> _clientWrapper;
        private readonly ClientWrapper<LogConfigurationTokenServiceClient> _tokenClientWrapper;
        private readonly EnvironmentWrapper _environmentWrapper;

        /// <summary>
        /// Passes a null environment, so QueryToken always returns null and every tokenless call
        /// uses the plain client.
        /// </summary>
        public LogConfigurationHandler(ClientWrapper<LogConfigurationServiceClient> clientWrapper, ClientWrapper<LogConfigurationTokenServiceClient> tokenClientWrapper)
            : this(clientWrapper, tokenClientWrapper, null)
        {

        }

        public LogConfigurationHandler(ClientWrapper<LogConfigurationServiceClient> clientWrapper, ClientWrapper<LogConfigurationTokenServiceClient> tokenClientWrapper, EnvironmentWrapper environmentWrapper)
        {
            _clientWrapper = clientWrapper;
            _tokenClientWrapper = tokenClientWrapper;
            _environmentWrapper = environmentWrapper;
        }

        public async Task<LogRetentions> GetLogRetentionsAsync()
        {
            // The token path takes priority whenever the login supplies a non-null token.
            var token = QueryToken();
            if (token != null)
                return await GetLogRetentionsAsync(token);

            // Reached only when no token applies; the plain client call carries no credentials
            // argument.
            var response = await _clientWrapper.CallWithRetryAsync(client => client.GetLogRetentionsAsync());

            return response.LogRetentions;
        }

        public async Task<LogRetentions> GetLogRetentionsAsync(string token)
        {
            // The token goes to the service as a call argument, not through the wrapper.
            var response = await _tokenClientWrapper.CallWithRetryAsync(client => client.GetLogRetentionsTokenAsync(token));

            return response.LogRetentions;
        }

        public async Task UpdateLogRetentionsAsync(LogRetentions logRetentions)
        {
            // Same dispatch as the getter: a non-null token routes the update to the token client
            // and skips the plain call.
            var token = QueryToken();
            if (token != null)
            {
                await UpdateLogRetentionsAsync(logRetentions, token);
                return;
            }

            await _clientWrapper.CallWithRetryAsync(client => client.UpdateLogRetentionsAsync(
                new UpdateLogRetentionsParams { LogRetentions = logRetentions }));
        }

        public async Task UpdateLogRetentionsAsync(LogRetentions logRetentions, string token)
        {
            await _tokenClientWrapper.CallWithRetryAsync(client => client.UpdateLogRetentionsTokenAsync(
                new UpdateLogRetentionsParams { LogRetentions = logRetentions }, token));
        }

        public async Task<bool> IsLegacyInterfaceLoggingEnabledAsync()
        {
            var token = QueryToken();
            if (token != null)
                return await IsLegacyInterfaceLoggingEnabledAsync(token);

            // The legacy-interface setting is read from the anonymous-logging operation, and
            // Enabled carries the flag.
            var response = await _clientWrapper.CallWithRetryAsync(client => client.GetAnonymousLoggingAsync());
            return response.Enabled;
        }

        public async Task<bool> IsLegacyInterfaceLoggingEnabledAsync(string token)
        {
            var response = await _tokenClientWrapper.CallWithRetryAsync(client => client.GetAnonymousLoggingTokenAsync(token));
            return response.Enabled;
        }

        public async Task UpdateLegacyInterfaceLoggingAsync(bool enabled)
        {
            var token = QueryToken();
            if (token != null)
            {
                await UpdateLegacyInterfaceLoggingAsync(enabled, token);
                return;
            }

            await _clientWrapper.CallWithRetryAsync(client => client.UpdateAnonymousLoggingAsync(
                new UpdateAnonymousLoggingParams { Enabled = enabled }));
        }

        public async Task UpdateLegacyInterfaceLoggingAsync(bool enabled, string token)
        {
            await _tokenClientWrapper.CallWithRetryAsync(client => client.UpdateAnonymousLoggingTokenAsync(
                new UpdateAnonymousLoggingParams { Enabled = enabled }, token));
        }

        /// <summary>
        /// Returns the login token only for basic users or OAuth identities. It returns null when
        /// there is no environment, when LoginSettings is null, or when the login is neither kind.
        /// A qualifying login whose Token is null also yields null, so callers then fall back to
        /// the plain client.
        /// </summary>
        private string QueryToken()
        {
            if (_environmentWrapper?.LoginSettings != null)
            {
                if (_environmentWrapper.LoginSettings.IsBasicUser ||
                    _environmentWrapper.LoginSettings.IsOAuthIdentity)
                    return _environmentWrapper.LoginSettings.Token;
            }

            return null;
        }
    }
}
