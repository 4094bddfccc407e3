/*
 * Extends the base token cache so that the refresh-token handler is initialized on demand before
 * the cache starts or refreshes, and seeds the cache with any tokens that initialization returns.
 * Parameterless overloads pass CancellationToken.None to their cancellable versions. Each call
 * checks IsInitialized first and skips initialization once the handler reports it has run.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Utilities.Tokens;

namespace VideoOS.IdentityServer.Common.Handlers
{
    public class RefreshTokenCache : TokenCache
    {
        private IIdentityServerRefreshTokenHandler _tokenHandler;

        public RefreshTokenCache(IIdentityServerRefreshTokenHandler tokenHandler) : base(tokenHandler)
        {
            if (tokenHandler == null)
            {
                throw new ArgumentNullException(nameof(tokenHandler));
            }
            _tokenHandler = tokenHandler;
        }

        /// <summary>
        /// Internal overload lets a caller supply the timer that the base cache uses.
        /// </summary>
        internal RefreshTokenCache(IIdentityServerRefreshTokenHandler tokenHandler, ITimer timer) : base(tokenHandler, timer)
        {
            if (tokenHandler == null)
            {
                throw new ArgumentNullException(nameof(tokenHandler));
            }
            _tokenHandler = tokenHandler;
        }

        /// <summary>
        /// Puts a fixed [BASIC] marker in the domain position, so user name op gives [BASIC]\op.
        /// </summary>
        public override string UserAndDomainName { get => $"[BASIC]\\{UserName}"; }

        public override Task Start()
        {
            return Start(CancellationToken.None);
        }

        public override async Task Start(CancellationToken cancellationToken)
        {
            // Initialization is awaited before the base start, so any tokens it returns are
            // already cached when the base cache begins its work.
            await InitializeTokenHandler(cancellationToken).ConfigureAwait(false);
            await base.Start(cancellationToken).ConfigureAwait(false);
        }

        public override Task<JwtSecurityToken> RefreshToken()
        {
            return RefreshToken(CancellationToken.None);
        }

        public override async Task<JwtSecurityToken> RefreshToken(CancellationToken cancellationToken)
        {
            await InitializeTokenHandler(cancellationToken).ConfigureAwait(false);
            return await base.RefreshToken(cancellationToken).ConfigureAwait(false);
        }

        private async Task InitializeTokenHandler(CancellationToken cancellationToken)
        {
            if (!_tokenHandler.IsInitialized)
            {
                IIdpTokens idpTokens = await _tokenHandler.InitializeAsync(cancellationToken).ConfigureAwait(false);
                // A null result leaves the currently cached tokens unchanged.
                if (idpTokens != null)
                {
                    SetTokens(idpTokens.AccessToken, idpTokens.IdToken);
                }
            }
        }
    }
}
