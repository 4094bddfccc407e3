/*
 * Tests pieces of the events REST API: the allowed operators on the events query's time filter,
 * the middleware that turns event service faults into HTTP status codes, and JSON that keeps an
 * event DTO's concrete type when read back through its base type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Events.RestApi.Dto;
using VideoOS.EventServer.Events.RestApi.Dto.WellKnown;
using VideoOS.EventServer.Events.RestApi.Middleware;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerEventsRestApiTests
    {
        // As model binding reads a query string value into a filter.
        private static FiltersByDateTime Time(string text)
        {
            return (FiltersByDateTime)TypeDescriptor.GetConverter(typeof(FiltersByDateTime)).ConvertFromInvariantString(text);
        }

        [Fact]
        public void EventsQueryWithAnOperatorItsFieldDoesNotAllowIsRefusedNamingTheAllowedOnes()
        {
            // The event time takes strict bounds only.
            var refused = new GetEventsQuery { Time = Time("equals:'2026-12-01T00:00:00Z'") };
            var results = new List<ValidationResult>();
            // Passing true validates every property, which runs the attribute on Time that checks
            // its operator.
            Assert.False(Validator.TryValidateObject(refused, new ValidationContext(refused), results, true));
            // The error message lists the operators that are allowed, lt and gt.
            Assert.Contains(results, result => result.ErrorMessage == "Only supports the following filtering operators: lt, gt");

            var allowed = new GetEventsQuery { Time = Time("gt:'2026-12-01T00:00:00Z'") };
            // The same time with gt passes validation with no errors.
            Assert.True(Validator.TryValidateObject(allowed, new ValidationContext(allowed), new List<ValidationResult>(), true));
        }

        [Fact]
        public async Task AnInvalidEventFilterFaultIsAnsweredWith400()
        {
            var context = new DefaultHttpContext();

            // The next step in the pipeline throws an invalid-filter fault; the middleware catches
            // it instead of letting it out of InvokeAsync.
            await new EventServiceFaultExceptionToStatusMiddleware().InvokeAsync(context, c => throw new AlarmServiceFaultException("filter", AlarmFaultType.InvalidFilter));

            Assert.Equal(400, context.Response.StatusCode);
        }

        [Fact]
        public void AnAccessControlEventKeepsItsTypeThroughJson()
        {
            // Serializing with EventDto as the declared type and no settings, as the API would for
            // a list of base-typed events.
            string json = JsonConvert.SerializeObject(new AccessControlEventDto { Message = "Door opened" }, typeof(EventDto), null);

            // Reading the JSON back as EventDto still yields an AccessControlEventDto.
            Assert.IsType<AccessControlEventDto>(JsonConvert.DeserializeObject<EventDto>(json));
        }
    }
}
