/*
 * Tests the alarm REST API. The fault middleware answers the client-caused reasons, NotFound and
 * InvalidParameter, with 404 and 400. It rethrows any other reason unchanged, so a later error
 * middleware can handle it. The CORS policy registered by Startup.ConfigureServices under the name
 * AllowAll answers a request from any origin with a wildcard.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using VideoOS.EventServer.Alarms.RestApi;
using VideoOS.EventServer.Alarms.RestApi.Middlewares;
using VideoOS.EventServer.Common.Domain;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerAlarmsRestApiTests
    {
        [Theory]
        [InlineData(AlarmFaultType.NotFound, 404)]
        [InlineData(AlarmFaultType.InvalidParameter, 400)]
        public async Task AlarmServiceFaultsThatTheClientCausedAreAnsweredWithTheirStatus(AlarmFaultType reason, int status)
        {
            var context = new DefaultHttpContext();

            // The next delegate throws at once, so the status on the context can only have been
            // set by the middleware's handler.
            await new AlarmServiceFaultExceptionToStatusMiddleware().InvokeAsync(context, c => throw new AlarmServiceFaultException("alarm", reason));

            Assert.Equal(status, context.Response.StatusCode);
        }

        [Fact]
        public async Task OtherAlarmServiceFaultsGoOnToTheErrorMiddleware()
        {
            var fault = new AlarmServiceFaultException("Reading alarm line failed", AlarmFaultType.DatabaseErrorFault);

            // A database fault is not translated. ThrowsAsync fails the test if the middleware
            // swallows it.
            var thrown = await Assert.ThrowsAsync<AlarmServiceFaultException>(() =>
                new AlarmServiceFaultExceptionToStatusMiddleware().InvokeAsync(new DefaultHttpContext(), c => throw fault));

            // Assert.Same shows the middleware rethrows the original instance rather than wrapping
            // it or building a new one.
            Assert.Same(fault, thrown);
        }

        [Fact]
        public void ARequestFromAnotherOriginIsAllowedByTheApisCorsPolicy()
        {
            var services = new ServiceCollection();
            // As when the OpenAPI document is made offline, the host's own services are left out.
            Environment.SetEnvironmentVariable("GENERATING_NSWAG", "true");
            try
            {
                Startup.ConfigureServices(services);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GENERATING_NSWAG", null);
            }
            var options = new CorsOptions();
            // Applies, in registration order, every CORS options configuration that
            // ConfigureServices registered as an instance. This builds the named policies without
            // a service provider.
            foreach (var configure in services.Select(service => service.ImplementationInstance).OfType<IConfigureOptions<CorsOptions>>())
                configure.Configure(options);
            var context = new DefaultHttpContext();
            // A request with an Origin header counts as cross-origin, which is what the policy is
            // asked to judge.
            context.Request.Headers["Origin"] = "http://localhost:1";

            var result = new CorsService(Options.Create(options), NullLoggerFactory.Instance).EvaluatePolicy(context, options.GetPolicy("AllowAll"));

            // The wildcard shows that the policy allows any origin rather than echoing back the
            // request's origin.
            Assert.Equal("*", result.AllowedOrigin);
        }
    }
}
