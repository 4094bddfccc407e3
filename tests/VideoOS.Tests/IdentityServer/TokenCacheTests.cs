using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.Utilities.Tokens;
using Xunit;

namespace VideoOS.Tests.IdentityServer
{
    public class TokenCacheTests
    {
        [Fact]
        public async Task TokenIsCachedUntilItExpiresAndRefreshedAfter()
        {
            using (var idp = new IdpStub { Lifetime = TimeSpan.FromSeconds(2) })
            using (var cache = new TokenCache(new IdentityServerTokenHandler(
                       new IdentityServerClientSettings(idp.Address, "test-client"), "managementserver", "secret")))
            {
                var first = await cache.RefreshToken();
                var again = await cache.RefreshToken();

                Assert.Same(first, again);
                Assert.Equal(1, idp.Requests);

                // The cache checks its token every 10 s and fetches a new one once the old is
                // within 5 minutes of expiry.
                var watch = Stopwatch.StartNew();
                while (idp.Requests < 2 && watch.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Thread.Sleep(100);
                }

                var renewed = await cache.RefreshToken();
                Assert.Equal(2, idp.Requests);
                Assert.NotEqual(first.RawData, renewed.RawData);
                Assert.True(renewed.ValidTo > first.ValidTo);
                Assert.False(cache.IsTokenExpired());
            }
        }

        [Fact]
        public async Task WhileTheServerCannotBeReachedEveryRefreshRepeatsTheFailure()
        {
            var address = new Uri("http://localhost:" + IdpStub.FreePort() + "/");
            using (var cache = new TokenCache(new IdentityServerTokenHandler(
                       new IdentityServerClientSettings(address, "test-client"), "managementserver", "secret")))
            {
                var first = await Record.ExceptionAsync(() => cache.RefreshToken());
                var second = await Record.ExceptionAsync(() => cache.RefreshToken());

                Assert.NotNull(first);
                Assert.Same(first, second);
            }
        }

        [Fact]
        public async Task ARefreshAnsweredWithoutARefreshTokenFailsAndTheNextRefreshStillSendsTheHeldToken()
        {
            // The stub's answers carry no refresh token.
            using (var idp = new IdpStub())
            using (var handler = new RefreshTokenHandler(new IdpTokens("held-refresh-token", "access-token", "id-token"),
                       new IdentityServerClientSettings(idp.Address, "test-client")))
            {
                await Assert.ThrowsAsync<IdpInvalidRefreshTokenException>(() => handler.GetTokenResponseAsync());
                await Assert.ThrowsAsync<IdpInvalidRefreshTokenException>(() => handler.GetTokenResponseAsync());

                Assert.Equal(2, idp.Requests);
                Assert.Contains("refresh_token=held-refresh-token", idp.LastRequest);
            }
        }
    }
}
