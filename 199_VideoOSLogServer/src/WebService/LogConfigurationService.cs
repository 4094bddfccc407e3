/*
 * Exposes the Log Server's log retention and anonymous logging settings over WCF, reading them
 * from and writing them through the configuration handler. Each operation comes in a pair: one
 * validates the caller's credentials, the token variant validates a token the caller supplies, and
 * both then run the same body. Each call first writes an optional debug trace with the caller's
 * address. It then validates against a read or write action. Only after that does it load or
 * update the configuration, so validation always runs before any storage access.
 */
using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Authentication;
using VideoOS.LogServer.Configuration;
using VideoOS.LogServer.Extensions;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.WebService
{
    /// <summary>
    /// One shared instance serves every client, and calls may run in parallel without a
    /// synchronization context, so the fields are set once in the constructor and only read
    /// afterwards.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class LogConfigurationService : ILogConfigurationService, ILogConfigurationTokenService
    {
        private readonly ILog _logger;
        private readonly ILogConfigurationHandler _logConfigurationHandler;
        private readonly IUserAuthenticationWrapper _userAuthenticationWrapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogConfigurationService"/> class.
        /// </summary>
        /// <param name="logger">Logger</param>
        /// <param name="logConfigurationHandler">LogConfigurationHandler</param>
        /// <param name="userAuthenticationWrapper">UserAuthenticationWrapper</param>
        public LogConfigurationService(ILog logger, ILogConfigurationHandler logConfigurationHandler, IUserAuthenticationWrapper userAuthenticationWrapper)
        {
            // Every dependency is required; a null argument fails construction with an
            // ArgumentNullException naming it, rather than failing later on the first request.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _logConfigurationHandler = logConfigurationHandler ?? throw new ArgumentNullException(nameof(logConfigurationHandler));
            _userAuthenticationWrapper = userAuthenticationWrapper ?? throw new ArgumentNullException(nameof(userAuthenticationWrapper));
        }

        /// <inheritdoc/>
        public async Task<GetLogRetentionsResp> GetLogRetentionsAsync()
        {
            LogMethodCalled(nameof(GetLogRetentionsAsync));

            // Reading settings is validated against ReadLogSettings; keep this before the load so
            // authorization is settled before any configuration is read.
            _userAuthenticationWrapper.ValidateWithCredentials(LogAction.ReadLogSettings);

            // The whole configuration is loaded, but only the three retention values are copied
            // into the response.
            var logConfiguration = await _logConfigurationHandler.LoadConfigurationAsync();

            return new GetLogRetentionsResp
            {
                LogRetentions = new LogRetentions
                {
                    AuditLogRetention = logConfiguration.AuditLogRetention,
                    SystemLogRetention = logConfiguration.SystemLogRetention,
                    RuleLogRetention = logConfiguration.RuleLogRetention,
                }
            };
        }

        /// <inheritdoc/>
        public async Task<GetLogRetentionsResp> GetLogRetentionsTokenAsync(string token)
        {
            LogMethodCalled(nameof(GetLogRetentionsTokenAsync));

            // Same body as GetLogRetentionsAsync, except that validation uses the token passed in
            // instead of the call's credentials.
            _userAuthenticationWrapper.ValidateWithToken(token, LogAction.ReadLogSettings);

            var logConfiguration = await _logConfigurationHandler.LoadConfigurationAsync();

            return new GetLogRetentionsResp
            {
                LogRetentions = new LogRetentions
                {
                    AuditLogRetention = logConfiguration.AuditLogRetention,
                    SystemLogRetention = logConfiguration.SystemLogRetention,
                    RuleLogRetention = logConfiguration.RuleLogRetention,
                }
            };
        }

        /// <inheritdoc/>
        public async Task<UpdateLogRetentionsResp> UpdateLogRetentionsAsync(UpdateLogRetentionsParams parameters)
        {
            LogMethodCalled(nameof(UpdateLogRetentionsAsync));

            _userAuthenticationWrapper.ValidateWithCredentials(LogAction.WriteLogSettings);

            // Writing needs WriteLogSettings, checked just above; parameters and its LogRetentions
            // must be non-null, or dereferencing them throws a NullReferenceException.
            await _logConfigurationHandler.UpdateRetentionsAsync(parameters.LogRetentions.ToStorage());

            // The response carries no data; returning it only signals that the update completed
            // without throwing.
            return new UpdateLogRetentionsResp();
        }

        /// <inheritdoc/>
        public async Task<UpdateLogRetentionsResp> UpdateLogRetentionsTokenAsync(UpdateLogRetentionsParams parameters, string token)
        {
            LogMethodCalled(nameof(UpdateLogRetentionsTokenAsync));

            // Token variant of UpdateLogRetentionsAsync, validated against the same
            // WriteLogSettings action.
            _userAuthenticationWrapper.ValidateWithToken(token, LogAction.WriteLogSettings);

            await _logConfigurationHandler.UpdateRetentionsAsync(parameters.LogRetentions.ToStorage());

            return new UpdateLogRetentionsResp();
        }

        /// <inheritdoc/>
        public async Task<GetAnonymousLoggingResp> GetAnonymousLoggingAsync()
        {
            LogMethodCalled(nameof(GetAnonymousLoggingAsync));

            _userAuthenticationWrapper.ValidateWithCredentials(LogAction.ReadLogSettings);

            var logConfiguration = await _logConfigurationHandler.LoadConfigurationAsync();

            // Only the AnonymousLogging flag is returned, mapped to Enabled.
            return new GetAnonymousLoggingResp { Enabled = logConfiguration.AnonymousLogging };
        }

        /// <inheritdoc/>
        public async Task<GetAnonymousLoggingResp> GetAnonymousLoggingTokenAsync(string token)
        {
            LogMethodCalled(nameof(GetAnonymousLoggingTokenAsync));

            _userAuthenticationWrapper.ValidateWithToken(token, LogAction.ReadLogSettings);

            var logConfiguration = await _logConfigurationHandler.LoadConfigurationAsync();

            return new GetAnonymousLoggingResp { Enabled = logConfiguration.AnonymousLogging };
        }

        /// <inheritdoc/>
        public async Task<UpdateAnonymousLoggingResp> UpdateAnonymousLoggingAsync(UpdateAnonymousLoggingParams parameters)
        {
            LogMethodCalled(nameof(UpdateAnonymousLoggingAsync));

            _userAuthenticationWrapper.ValidateWithCredentials(LogAction.WriteLogSettings);

            // The requested flag is passed straight to the handler; parameters must be non-null.
            await _logConfigurationHandler.UpdateAnonymousLoggingAsync(parameters.Enabled);

            return new UpdateAnonymousLoggingResp();
        }

        /// <inheritdoc/>
        public async Task<UpdateAnonymousLoggingResp> UpdateAnonymousLoggingTokenAsync(UpdateAnonymousLoggingParams parameters, string token)
        {
            LogMethodCalled(nameof(UpdateAnonymousLoggingTokenAsync));

            // Token variant of UpdateAnonymousLoggingAsync, also requiring WriteLogSettings.
            _userAuthenticationWrapper.ValidateWithToken(token, LogAction.WriteLogSettings);

            await _logConfigurationHandler.UpdateAnonymousLoggingAsync(parameters.Enabled);

            return new UpdateAnonymousLoggingResp();
        }

        /// <summary>
        /// CallerMemberName fills methodName with the calling member's name when it is omitted,
        /// though every caller here passes it explicitly. The address lookup and the message
        /// formatting happen only when debug logging is enabled.
        /// </summary>
        private void LogMethodCalled([CallerMemberName]string methodName = "")
        {
            if (_logger.IsDebugEnabled)
            {
                var remoteEndpointAddress = RemoteEndpointAddress();

                _logger.LogDebug("{0}.{1} called from '{2}'", nameof(LogReaderService), methodName, remoteEndpointAddress);
            }
        }

        /// <summary>
        /// Returns the client address from the current WCF operation's incoming message properties.
        /// It returns null when there is no operation context, when no
        /// RemoteEndpointMessageProperty is stored under its name, or when the stored value has
        /// another type.
        /// </summary>
        private static string RemoteEndpointAddress()
        {
            if (OperationContext.Current?.IncomingMessageProperties != null && OperationContext.Current.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name, out object endpointProperty))
            {
                return (endpointProperty as RemoteEndpointMessageProperty)?.Address;
            }

            return null;
        }
    }
}
