/*
 * Asks the server command service who owns a token and returns a minimal user that holds only that
 * name. A fresh proxy is created from the factory for each request and disposed afterwards. Any
 * failure is logged with a masked token and reported as null, and so is an empty answer.
 */
namespace VideoOS.Common.UserAuthentication
{
    using System;
    using Microsoft.Extensions.Logging;
    using VideoOS.WebService.Common.ServerCommandService;
    using VideoOS.Common.UserAuthentication.Handlers;

    internal class TokenValidator : ITokenValidator
    {
        private readonly ILogger _logger;
        private readonly ServerCommandServiceProxyFactory _serverCommandServiceProxyFactory;

        public TokenValidator(
            ILogger logger,
            ServerCommandServiceProxyFactory serverCommandServiceProxyFactory)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _serverCommandServiceProxyFactory = serverCommandServiceProxyFactory ?? throw new ArgumentNullException(nameof(serverCommandServiceProxyFactory));
        }

        public IUser DoRequest(string tokenString)
        {
            try
            {
                // One proxy per call, created and disposed within this using block.
                using (var service = _serverCommandServiceProxyFactory.CreateNew())
                {
                    var user = service.GetUserInfo(tokenString);
                    if (user != null && !string.IsNullOrEmpty(user.name))
                    {
                        // Forward slashes become backslashes, so "corp/john" turns into
                        // "corp\john".
                        var name = user.name.Replace('/', '\\');
                        if (name.ToUpperInvariant().StartsWith(@"WINNT:\\", StringComparison.OrdinalIgnoreCase))
                        {
                            // VMS OEM 5.9 has a bug in the GetUserInfoMethod, where it may add prefix WINNT:\\ to the user.
                            name = name.Remove(0, 8).ToLowerInvariant();
                        }

                        // The User setter lowercases Name. Username keeps the service's casing
                        // unless the 8-character prefix was removed above.
                        return new User
                        {
                            Name = name,
                            Username = name
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions become null, so callers cannot tell a service failure from an unknown
                // token. The token is logged only in masked form.
                var tokenFormatter = new LegacyTokenFormatter(tokenString);
                _logger.LogWarning(this.GetPrefixedLogFormat($"Failed to GetUserInfo from token. Error: {ex.Message} Token:{tokenFormatter.TokenForLogging}"));
            }

            return null;
        }
    }
}
