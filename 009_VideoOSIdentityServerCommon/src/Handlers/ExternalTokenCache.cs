using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Utilities.Tokens;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// This class contains and manages a set of tokens
    /// </summary>
    public class ExternalTokenCache : TokenCache
    {
        /// <summary>
        /// This is the same handler that is given to the base class, kept here with its external
        /// type so that IsInitialized and InitializeAsync can be reached.
        /// </summary>
        IIdentityServerExternalTokenHandler _tokenHandler;

        /// <summary>
        /// Constructor used when a set of tokens should periodically be checked if they needs to be refreshed.
        /// The set of tokens will be checked periodically, as specified by the use of the Start method.
        /// Associated tokens will also be refreshed, as specified by the token handler.
        /// </summary>
        /// <param name="tokenHandler">Token handler used to initialize and refresh the tokens</param>
        public ExternalTokenCache(IIdentityServerExternalTokenHandler tokenHandler) : base(tokenHandler)
        {
            if (tokenHandler == null)
            {
                throw new ArgumentNullException(nameof(tokenHandler));
            }
            _tokenHandler = tokenHandler;
        }

        /// <summary>
        /// Lets a timer be passed in so the periodic checks can be driven from outside. The same
        /// null check is repeated here because this overload does not chain to the public
        /// constructor.
        /// </summary>
        internal ExternalTokenCache(IIdentityServerExternalTokenHandler tokenHandler, ITimer timer) : base(tokenHandler, timer) 
        { 
            if (tokenHandler == null)
            {
                throw new ArgumentNullException(nameof(tokenHandler));
            }
            _tokenHandler = tokenHandler;
        }

        /// <summary>
        /// The user name prepended with the text "[BASIC]\"
        /// </summary>
        public override string UserAndDomainName => $"[BASIC]\\{UserName}";

        /// <summary>
        /// Start the internal re check timer. 
        /// The set of tokens will be checked periodically, as specified by the use of the Start method.
        /// Associated tokens will also be refreshed, as specified by the token handler.
        /// </summary>
        public override Task Start()
        {
            return Start(CancellationToken.None);
        }

        /// <summary>
        /// Start the internal re check timer. 
        /// The set of tokens will be checked periodically, as specified by the use of the Start method.
        /// Associated tokens will also be refreshed, as specified by the token handler.
        /// </summary>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> used to observe if the operation gets cancelled.</param>
        public override async Task Start(CancellationToken cancellationToken)
        {
            // Sign-in must finish before the base timer starts. Otherwise the first periodic check
            // could run before any tokens are stored.
            await InitializeTokenHandler(cancellationToken).ConfigureAwait(false);
            await base.Start(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Instruct the set of tokens and its handler to check and update all the tokens, regardless of timer settings
        /// </summary>
        /// <returns>An access token</returns>
        public override Task<System.IdentityModel.Tokens.Jwt.JwtSecurityToken> RefreshToken()
        {
            return RefreshToken(CancellationToken.None);
        }

        /// <summary>
        /// Instruct the set of tokens and its handler to check and update all the tokens, regardless of any timer settings
        /// </summary>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> used to observe if the operation gets cancelled.</param>
        /// <returns>An access token</returns>
        public override async Task<System.IdentityModel.Tokens.Jwt.JwtSecurityToken> RefreshToken(CancellationToken cancellationToken)
        {
            // Sign-in has to happen before the base refresh, because the refresh works on the
            // tokens stored by the initialization step.
            await InitializeTokenHandler(cancellationToken).ConfigureAwait(false);
            return await base.RefreshToken(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the external sign-in once, only while the handler reports it is not initialized.
        /// When it is, this does nothing and the cache keeps whatever tokens it already holds.
        /// </summary>
        private async Task InitializeTokenHandler(CancellationToken cancellationToken)
        {
            if (!_tokenHandler.IsInitialized)
            {
                var tokens = await _tokenHandler.InitializeAsync(cancellationToken).ConfigureAwait(false);
                if (tokens != null)
                {
                    // A null result leaves the cached tokens untouched. Start or RefreshToken
                    // still go on to the base class afterwards, which then works with the tokens
                    // it already has.
                    SetTokens(tokens.AccessToken, tokens.IdToken);
                }
            }
        }
    }
}
