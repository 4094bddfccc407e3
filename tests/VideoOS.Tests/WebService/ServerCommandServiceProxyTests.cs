/*
 * Tests ServerCommandServiceProxy against local listeners. IdpStub issues the tokens that
 * TokenCache hands to the proxy. ManagementServerResponder answers each path with a fixed body and
 * keeps the requests it received. The first test follows a call from token to parsed answer. The
 * second sends calls to a port with nothing listening, once with an exception handler and once
 * without.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Tests.IdentityServer;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServerCommandService;
using Xunit;

namespace VideoOS.Tests.WebService
{
    public class ServerCommandServiceProxyTests
    {
        /// <summary>
        /// Keeps the last exception it was given and returns false. Per the test below, false makes
        /// the proxy end the call with a default result instead of rethrowing.
        /// </summary>
        private sealed class RecordingHandler : IWebServiceManagerExceptionHandler
        {
            public Exception Handled { get; private set; }

            public bool HandleException(Exception ex)
            {
                Handled = ex;
                return false;
            }
        }

        [Fact]
        public void ClientWithATokenCacheSendsItsBearerTokenAndGetsTheServersAnswer()
        {
            using (var idp = new IdpStub())
            using (var server = new ManagementServerResponder(new Dictionary<string, string>
            {
                ["/ManagementServer/ServerCommandServiceOAuth.svc"] =
                    "<GetVersionResponse xmlns=\"http://videoos.net/2/MeltaLioCSServerCommand\"><GetVersionResult>7</GetVersionResult></GetVersionResponse>"
            }))
            using (var cache = new TokenCache(new IdentityServerTokenHandler(
                       new IdentityServerClientSettings(idp.Address, "test-client"), "managementserver", "secret")))
            using (var proxy = ServerCommandServiceProxy.CreateNew("127.0.0.1", server.Address.Port, false, cache))
            {
                // The proxy reads 7 from GetVersionResult in the canned response body.
                Assert.Equal(7, proxy.GetVersion());
                // At least one recorded request must carry a bearer token taken from the cache.
                Assert.Contains(server.Requests, request => request.Contains(" Bearer ey"));
            }
        }

        [Fact]
        public void ClientOfClosedPortFailsWithEndpointNotFound()
        {
            // FreePort supplies a port that nothing listens on, so connecting to it fails.
            int closedPort = IdpStub.FreePort();
            using (var idp = new IdpStub())
            using (var cache = new TokenCache(new IdentityServerTokenHandler(
                       new IdentityServerClientSettings(idp.Address, "test-client"), "managementserver", "secret")))
            {
                // With an exception handler that declines to rethrow, the call ends with the
                // default result and the handler holds the failure.
                var handler = new RecordingHandler();
                using (var proxy = ServerCommandServiceProxy.CreateNew("127.0.0.1", closedPort, false, cache, handler))
                {
                    // The handler declined to rethrow, so GetVersion returns the int default of 0.
                    Assert.Equal(0, proxy.GetVersion());
                }
                // The handler receives the endpoint failure itself, not a wrapped exception.
                Assert.IsType<EndpointNotFoundException>(handler.Handled);

                // Without a handler the same failure reaches the caller after the one retry.
                using (var proxy = ServerCommandServiceProxy.CreateNew("127.0.0.1", closedPort, false, cache))
                {
                    // With no handler, the failure is thrown to the caller.
                    Assert.Throws<EndpointNotFoundException>(() => proxy.IsOnline());
                }
            }
        }
    }
}
