using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using VideoOS.EventServer.Alarms.RestApi.Dto.Alarm;
using VideoOS.EventServer.Alarms.RestApi.Middlewares;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.RestApi.Helpers;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerAlarmsRestApiTests
    {
        // As model binding reads a query string value into a filter.
        private static T Filter<T>(string text)
        {
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
        }

        [Fact]
        public void AlarmsQueryWithAnOperatorItsFieldDoesNotAllowIsRefused()
        {
            // The alarm time takes range operators only; the message takes equals.
            var refused = new GetAlarmsQuery { Time = Filter<FiltersByDateTime>("gt:'2026-12-01T00:00:00Z'") };
            var results = new List<ValidationResult>();
            Assert.False(Validator.TryValidateObject(refused, new ValidationContext(refused), results, true));
            Assert.Contains(results, result => result.ErrorMessage.StartsWith("Only supports the following filtering operators:"));

            var allowed = new GetAlarmsQuery { Message = Filter<FiltersByString>("equals:'door forced'") };
            Assert.True(Validator.TryValidateObject(allowed, new ValidationContext(allowed), new List<ValidationResult>(), true));
        }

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
