using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Infrastructure.Repository;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerEventsInfrastructureTests
    {
        // The shared SQL connection manager of the management server database cannot be had here: it
        // names its connections after the event server's signed OEM resource file, which the installer
        // puts beside the program, and no connection string is stored for that database.
        private static EventRepository Repository()
        {
            return new EventRepository(new EventsHandler(null, null, null, null, NullLogger.Instance),
                new EventLineHandler(NullLogger.Instance), null, null, null);
        }

        [Fact]
        public async Task EventRepositoryReadsEndInTheirOwnServiceFaultsWhereTheDatabaseCannotBeReached()
        {
            var repository = Repository();
            var filter = new EventFilter
            {
                Conditions = new[] { new Condition { Target = Target.Timestamp, Operator = Operator.GreaterThan, Value = DateTime.UtcNow.AddHours(-1) } },
                Orders = Array.Empty<OrderBy>()
            };

            var lines = await Assert.ThrowsAsync<AlarmServiceFaultException>(() => repository.GetEventLinesAsync(0, 10, filter, null, true, false));
            Assert.StartsWith("Reading event line failed", lines.ErrorDescription);

            var single = Assert.Throws<AlarmServiceFaultException>(() => repository.GetEvent(Guid.NewGuid(), null, true, false));
            Assert.Equal("Reading event failed", single.ErrorDescription);
            Assert.Equal(AlarmFaultType.DbRead, single.ErrorReason);
        }
    }
}
