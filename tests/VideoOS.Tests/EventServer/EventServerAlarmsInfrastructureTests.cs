using System;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Infrastructure.Repository;
using VideoOS.EventServer.Alarms.Infrastructure;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerAlarmsInfrastructureTests
    {
        [Fact]
        public void AlarmFilterAndOrderBecomeSqlOnTheAlarmViewsColumns()
        {
            var converter = new FilterConverter(AlarmWithRelatedHardwareDataFieldManager.Instance);

            var conditions = new[]
            {
                new Condition { Target = Target.Priority, Operator = Operator.GreaterThan, Value = 3 },
                new Condition { Target = Target.SourceName, Operator = Operator.Equals, Value = "Door" },
            };
            Assert.Equal("[Priority] > 3 AND [SourceName] = N'Door'", converter.ConvertFilter(conditions));

            // Without orders the newest alarms come first.
            Assert.Equal(" ORDER BY [Timestamp]  DESC ", converter.ConvertOrder(null));
            Assert.Equal(" ORDER BY  [Priority]  ASC ", converter.ConvertOrder(new[] { new OrderBy { Target = Target.Priority, Order = Order.Ascending } }));
        }

        // No connection string is stored for the management server database on this machine, so the
        // shared SQL connection manager fails where it opens its connection.
        [Fact]
        public void AlarmRepositoriesRunToTheSqlConnectionAndEndInTheirOwnServiceFaults()
        {
            var cleanUp = Assert.Throws<AlarmServiceFaultException>(() => new AlarmCleanUpHandler(NullLogger.Instance).GetToBeDeleted());
            Assert.Equal("Failed to get count of alarms to be deleted in database.", cleanUp.ErrorDescription);
            Assert.Equal(AlarmFaultType.CleanUp, cleanUp.ErrorReason);
        }
    }
}
