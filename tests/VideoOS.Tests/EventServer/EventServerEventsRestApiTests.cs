using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.Corporate;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Events.Domain.Authorization;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using EventEntity = VideoOS.EventServer.Events.Domain.Entity.Event;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Events.RestApi.Controllers;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Events.RestApi.Dto;
using VideoOS.EventServer.Events.RestApi.Helpers;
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
            Assert.False(Validator.TryValidateObject(refused, new ValidationContext(refused), results, true));
            Assert.Contains(results, result => result.ErrorMessage == "Only supports the following filtering operators: lt, gt");

            var allowed = new GetEventsQuery { Time = Time("gt:'2026-12-01T00:00:00Z'") };
            Assert.True(Validator.TryValidateObject(allowed, new ValidationContext(allowed), new List<ValidationResult>(), true));
        }

        [Fact]
        public async Task AnInvalidEventFilterFaultIsAnsweredWith400()
        {
            var context = new DefaultHttpContext();

            await new EventServiceFaultExceptionToStatusMiddleware().InvokeAsync(context, c => throw new AlarmServiceFaultException("filter", AlarmFaultType.InvalidFilter));

            Assert.Equal(400, context.Response.StatusCode);
        }

        [Fact]
        public void AnAccessControlEventKeepsItsTypeThroughJson()
        {
            string json = JsonConvert.SerializeObject(new AccessControlEventDto { Message = "Door opened" }, typeof(EventDto), null);

            Assert.IsType<AccessControlEventDto>(JsonConvert.DeserializeObject<EventDto>(json));
        }

        // The conditions that an events query with this type-group filter passes to the repository;
        // each group holds one event type, of the group's own id.
        private static async Task<Condition[]> TypeGroupConditionsAsync(FiltersByString typeGroup)
        {
            var types = new InterfaceFake<IEventTypeProvider>().On(nameof(IEventTypeProvider.GetEventTypesByEventTypeGroupAsync),
                args => Task.FromResult<IEnumerable<Guid>>(new[] { (Guid)args[0] }));
            var repository = new InterfaceFake<IEventRepository>().On(nameof(IEventRepository.GetAsync), args => Task.FromResult<IEnumerable<EventEntity>>(new EventEntity[0]));
            var authorization = new InterfaceFake<IRestApiAuthorization>().On(nameof(IRestApiAuthorization.ResolveUsers),
                args => Task.FromResult((false, true, (IUser)null, new IUser[0])));
            var controller = new EventsController(repository.Object, new InterfaceFake<IUserAuthorization>().Object, new InterfaceFake<IEventProcessor>().Object,
                types.Object, new InterfaceFake<ICommandServiceClient>().Object, new InterfaceFake<IEventSerializer>().Object, new InterfaceFake<IRestResourceConverter>().Object,
                new InterfaceFake<IEventAuthorization>().Object, new InterfaceFake<IUserIdTransformer>().Object, NullLogger.Instance,
                new InterfaceFake<ISecurityPermissionsManager>().Object, authorization.Object);

            await controller.GetAsync(new GetEventsQuery { TypeGroup = typeGroup });

            return (Condition[])repository.Calls.Find(call => call.Key == nameof(IEventRepository.GetAsync)).Value[2];
        }

        [Fact]
        public async Task EachTypeGroupFilterEntryHoldsOnlyTheTypesOfItsOwnGroups()
        {
            Guid wanted = Guid.NewGuid(), unwanted = Guid.NewGuid();

            var conditions = await TypeGroupConditionsAsync(new FiltersByString { { Operator.Equals, new[] { wanted.ToString() } }, { Operator.NotEquals, new[] { unwanted.ToString() } } });

            Assert.Equal(new[] { unwanted }, (IEnumerable<Guid>)Array.Find(conditions, c => c.Operator == Operator.IsNotIn).Value);
        }

        [Fact]
        public async Task TypeGroupFilterWithOneOfKeepsTheTypesOfItsGroups()
        {
            Guid group = Guid.NewGuid();

            var condition = Assert.Single(await TypeGroupConditionsAsync(new FiltersByString { { Operator.OneOf, new[] { group.ToString() } } }));

            Assert.Equal(Operator.IsIn, condition.Operator);
            Assert.Equal(new[] { group }, (IEnumerable<Guid>)condition.Value);
        }
    }
}
