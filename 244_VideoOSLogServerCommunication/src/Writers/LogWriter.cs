/*
 * Sends log messages, legacy log messages, categories, source types and single log lines to a log
 * writer service, through one of two queueing client wrappers built in the constructor. Each
 * public method without a token parameter first calls QueryToken. When a token comes back, it
 * forwards to its token twin, which calls the token client wrapper and passes the token along.
 * Otherwise it calls the plain client wrapper. Each request object is built inside the lambda
 * handed to CallWithRetryAsync. Dispose releases both wrappers once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.LogWriterServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;
using VideoOS.LogServer.Communication.QueueingClient;

namespace VideoOS.LogServer.Communication.Writers
{
    /// <summary>
    /// Acts as both the writer interface and the owner of the two queueing wrappers it creates, so
    /// disposing it disposes them.
    /// </summary>
    internal class LogWriter : ILogWriter, IDisposable
    {
        private readonly QueueingClientWrapper<LogWriterServiceClient> _clientWrapper;
        private readonly QueueingClientWrapper<LogWriterTokenServiceClient> _tokenClientWrapper;
        /// <summary>
        /// May be null when built through the three-argument constructor; QueryToken then returns
        /// null every time.
        /// </summary>
        private readonly EnvironmentWrapper _environmentWrapper;

        /// <summary>
        /// Chains with a null environment wrapper, so every non-token method on an instance built
        /// here takes the plain, non-token client path.
        /// </summary>
        public LogWriter(IClientWrapper<LogWriterServiceClient> clientWrapper,
            IClientWrapper<LogWriterTokenServiceClient> tokenClientWrapper,
            ILog logger) : this(clientWrapper, tokenClientWrapper, null, logger)
        {
        }

        /// <summary>
        /// These initializers run before either constructor body, despite sitting below the first
        /// constructor, so the values are ready when the wrappers are built.
        /// </summary>
        private readonly TimeSpan _loopTime = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// One array instance, holding 500 ms, 5 s and 30 s, is handed to both wrappers.
        /// </summary>
        private readonly TimeSpan[] _retryDelays = { TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(30) };
        private readonly int _queueLength = 10000;

        public LogWriter(IClientWrapper<LogWriterServiceClient> clientWrapper, 
            IClientWrapper<LogWriterTokenServiceClient> tokenClientWrapper, 
            EnvironmentWrapper environmentWrapper,
            ILog logger)
        {
            // Both wrappers get identical delay, loop and queue settings along with the same
            // logger; only the wrapped client type differs.
            _clientWrapper = new QueueingClientWrapper<LogWriterServiceClient>(clientWrapper, _retryDelays, _loopTime, _queueLength, logger);
            _tokenClientWrapper = new QueueingClientWrapper<LogWriterTokenServiceClient>(tokenClientWrapper, _retryDelays, _loopTime, _queueLength, logger);
            _environmentWrapper = environmentWrapper;
        }

        public async Task RegisterLogMessagesAsync(IEnumerable<LogMessage> logMessages)
        {
            // The token is read on every call rather than cached, so a change in login settings
            // applies to the next call.
            var token = QueryToken();
            if (token != null)
            {
                await RegisterLogMessagesTokenAsync(token, logMessages);
                return;
            }

            // ToArray runs inside the lambda, so the caller's sequence is read when the wrapper
            // invokes the lambda, not when this method is called.
            await _clientWrapper.CallWithRetryAsync(client => client.RegisterLogMessagesAsync(new RegisterLogMessagesParams
            {
                LogMessages = logMessages.ToArray()
            }));
        }

        /// <summary>
        /// Uses the token client directly with whatever token the caller passes; it does not
        /// consult QueryToken.
        /// </summary>
        public async Task RegisterLogMessagesTokenAsync(string token, IEnumerable<LogMessage> logMessages)
        {
            await _tokenClientWrapper.CallWithRetryAsync(client => client.RegisterLogMessagesTokenAsync(token, new RegisterLogMessagesParams
            {
                LogMessages = logMessages.ToArray()
            }));
        }

        /// <summary>
        /// Follows the same token-or-plain routing as RegisterLogMessagesAsync, for legacy
        /// messages.
        /// </summary>
        public async Task RegisterLegacyLogMessagesAsync(IEnumerable<LegacyLogMessage> logMessages)
        {
            var token = QueryToken();
            if (token != null)
            {
                await RegisterLegacyLogMessagesTokenAsync(token, logMessages);
                return;
            }

            await _clientWrapper.CallWithRetryAsync(client => client.RegisterLegacyLogMessagesAsync(new RegisterLegacyLogMessagesParams
            {
                LogMessages = logMessages.ToArray()
            }));
        }

        public async Task RegisterLegacyLogMessagesTokenAsync(string token, IEnumerable<LegacyLogMessage> logMessages)
        {
            await _tokenClientWrapper.CallWithRetryAsync(client => client.RegisterLegacyLogMessagesTokenAsync(token, new RegisterLegacyLogMessagesParams
            {
                LogMessages = logMessages.ToArray()
            }));
        }

        /// <summary>
        /// Follows the same routing; the service operation is the singular RegisterCategory even
        /// though a whole collection is sent.
        /// </summary>
        public async Task RegisterCategoriesAsync(IEnumerable<LogMessageCategory> categories)
        {
            var token = QueryToken();
            if (token != null)
            {
                await RegisterCategoriesTokenAsync(token, categories);
                return;
            }

            await _clientWrapper.CallWithRetryAsync(client => client.RegisterCategoryAsync(new RegisterCategoryParams
            {
                Categories = categories.ToArray()
            }));
        }

        public async Task RegisterCategoriesTokenAsync(string token, IEnumerable<LogMessageCategory> categories)
        {
            await _tokenClientWrapper.CallWithRetryAsync(client => client.RegisterCategoryTokenAsync(token, new RegisterCategoryParams
            {
                Categories = categories.ToArray()
            }));
        }

        /// <summary>
        /// Follows the same routing; the sequence is turned into the SourceTypes array inside the
        /// call lambda.
        /// </summary>
        public async Task RegisterSourceTypesAsync(IEnumerable<LogMessageSourceType> sourceTypes)
        {
            var token = QueryToken();
            if (token != null)
            {
                await RegisterSourceTypesTokenAsync(token, sourceTypes);
                return;
            }

            await _clientWrapper.CallWithRetryAsync(client => client.RegisterSourceTypeAsync(new RegisterSourceTypeParams
            {
                SourceTypes = sourceTypes.ToArray()
            }));
        }

        public async Task RegisterSourceTypesTokenAsync(string token, IEnumerable<LogMessageSourceType> sourceTypes)
        {
            await _tokenClientWrapper.CallWithRetryAsync(client => client.RegisterSourceTypeTokenAsync(token, new RegisterSourceTypeParams
            {
                SourceTypes = sourceTypes.ToArray()
            }));
        }

        /// <summary>
        /// Forwards all eleven fields unchanged, except parameters, which is normalized below.
        /// </summary>
        public async Task WriteLoglineAsync(Guid messageId, IDictionary<string, string> parameters, DateTime clientTimestamp, string source,
            string user, string userLocation, string serviceName, string ruleName, string eventType, LogLevel logLevel, PermissionType permissionType)
        {
            var token = QueryToken();
            if (token != null)
            {
                // The token twin receives the same arguments in the same order, with the token in
                // front.
                await WriteLoglineTokenAsync(token, messageId, parameters, clientTimestamp, source,
                    user, userLocation, serviceName, ruleName, eventType, logLevel, permissionType);
                return;
            }

            // A null parameters argument becomes an empty dictionary. Otherwise the entries are
            // copied into a new dictionary when the lambda runs, so later edits to the caller's
            // dictionary do not reach a request that is already built.
            await _clientWrapper.CallWithRetryAsync(client => client.WriteLoglineAsync(new WriteLoglineParams
            {
                MessageId = messageId,
                Parameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters),
                ClientTimestamp = clientTimestamp,
                Source = source,
                User = user,
                UserLocation = userLocation,
                ServiceName = serviceName,
                RuleName = ruleName,
                EventType = eventType,
                LogLevel = logLevel,
                PermissionType = permissionType
            }));
        }

        /// <summary>
        /// Builds the same WriteLoglineParams as the non-token method, then passes the token as a
        /// separate first argument to the service call.
        /// </summary>
        public async Task WriteLoglineTokenAsync(string token, Guid messageId, IDictionary<string, string> parameters, DateTime clientTimestamp,
            string source, string user, string userLocation, string serviceName, string ruleName, string eventType, LogLevel logLevel,
            PermissionType permissionType)
        {
            await _tokenClientWrapper.CallWithRetryAsync(client => client.WriteLoglineTokenAsync(token, new WriteLoglineParams
            {
                MessageId = messageId,
                Parameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters),
                ClientTimestamp = clientTimestamp,
                Source = source,
                User = user,
                UserLocation = userLocation,
                ServiceName = serviceName,
                RuleName = ruleName,
                EventType = eventType,
                LogLevel = logLevel,
                PermissionType = permissionType
            }));
        }

        /// <summary>
        /// Identical to WriteLoglineAsync except that messageId is a string and the legacy
        /// parameter and operation types are used.
        /// </summary>
        public async Task WriteLegacyLoglineAsync(string messageId, IDictionary<string, string> parameters, DateTime clientTimestamp, string source,
            string user, string userLocation, string serviceName, string ruleName, string eventType, LogLevel logLevel, PermissionType permissionType)
        {
            var token = QueryToken();
            if (token != null)
            {
                await WriteLegacyLoglineTokenAsync(token, messageId, parameters, clientTimestamp, source,
                    user, userLocation, serviceName, ruleName, eventType, logLevel, permissionType);
                return;
            }

            await _clientWrapper.CallWithRetryAsync(client => client.WriteLegacyLoglineAsync(new WriteLegacyLoglineParams
            {
                MessageId = messageId,
                Parameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters),
                ClientTimestamp = clientTimestamp,
                Source = source,
                User = user,
                UserLocation = userLocation,
                ServiceName = serviceName,
                RuleName = ruleName,
                EventType = eventType,
                LogLevel = logLevel,
                PermissionType = permissionType
            }));
        }

        /// <summary>
        /// Token counterpart of WriteLegacyLoglineAsync, using the token client wrapper.
        /// </summary>
        public async Task WriteLegacyLoglineTokenAsync(string token, string messageId, IDictionary<string, string> parameters, DateTime clientTimestamp,
            string source, string user, string userLocation, string serviceName, string ruleName, string eventType, LogLevel logLevel,
            PermissionType permissionType)
        {
            await _tokenClientWrapper.CallWithRetryAsync(client => client.WriteLegacyLoglineTokenAsync(token, new WriteLegacyLoglineParams
            {
                MessageId = messageId,
                Parameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters),
                ClientTimestamp = clientTimestamp,
                Source = source,
                User = user,
                UserLocation = userLocation,
                ServiceName = serviceName,
                RuleName = ruleName,
                EventType = eventType,
                LogLevel = logLevel,
                PermissionType = permissionType
            }));
        }

        /// <summary>
        /// Returns a token only when an environment wrapper and its login settings both exist and
        /// the login is a basic user or an OAuth identity. Every other case returns null, and a
        /// null token sends callers down the plain client path.
        /// </summary>
        private string QueryToken()
        {
            if (_environmentWrapper != null && _environmentWrapper.LoginSettings != null)
            {
                if (_environmentWrapper.LoginSettings.IsBasicUser || _environmentWrapper.LoginSettings.IsOAuthIdentity)
                {
                    // If Token itself is null here, the caller still falls back to the plain
                    // client, because the routing only checks the result for null.
                    return _environmentWrapper.LoginSettings.Token;
                }
            }
            return null;
        }

        #region IDisposable Support

        /// <summary>
        /// Keeps a second Dispose call from disposing the wrappers again.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Standard dispose pattern. The wrappers are released only when disposing is true, and the
        /// flag is set in either case.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Each wrapper is checked for null separately, so one missing wrapper does not
                    // stop the other from being disposed.
                    if (_clientWrapper != null)
                        _clientWrapper.Dispose();

                    if (_tokenClientWrapper != null)
                        _tokenClientWrapper.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime it need not run a finalizer for this object, since its resources
            // are already released.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
