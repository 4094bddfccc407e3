using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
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

            await new AlarmServiceFaultExceptionToStatusMiddleware().InvokeAsync(context, c => throw new AlarmServiceFaultException("alarm", reason));

            Assert.Equal(status, context.Response.StatusCode);
        }

        [Fact]
        public async Task OtherAlarmServiceFaultsGoOnToTheErrorMiddleware()
        {
            var fault = new AlarmServiceFaultException("Reading alarm line failed", AlarmFaultType.DatabaseErrorFault);

            var thrown = await Assert.ThrowsAsync<AlarmServiceFaultException>(() =>
                new AlarmServiceFaultExceptionToStatusMiddleware().InvokeAsync(new DefaultHttpContext(), c => throw fault));

            Assert.Same(fault, thrown);
        }
    }
}
