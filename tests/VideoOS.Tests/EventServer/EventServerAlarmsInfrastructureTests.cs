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
            // An order on a target without a column is left out; with none left the default order stands.
            var typeId = new OrderBy { Target = Target.TypeId, Order = Order.Ascending };
            Assert.Equal(" ORDER BY  [Priority]  ASC  ,  [Name]  DESC ", converter.ConvertOrder(new[] { new OrderBy { Target = Target.Priority, Order = Order.Ascending }, typeId, new OrderBy { Target = Target.Name, Order = Order.Descending } }));
            Assert.Equal(" ORDER BY [Timestamp]  DESC ", converter.ConvertOrder(new[] { typeId }));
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

        // An alarm action that fails, its message holding braces and with an inner exception, is
        // logged and dropped; the cache's thread goes on with the actions queued after it.
        [Fact]
        public void AlarmCacheRunsTheNextActionAfterOneFailsWithBracesInItsMessage()
        {
            var failing = new InterfaceFake<IAlarmActionItem>().On("Execute", a => throw new InvalidOperationException("bad {filter}", new TimeoutException()));
            var next = new InterfaceFake<IAlarmActionItem>();
            var cache = new AlarmCache(NullLogger.Instance, new InterfaceFake<VideoOS.EventServer.Common.Domain.Diagnostics.IPerformanceCounter>().Object);
            cache.Start();
            try
            {
                cache.Add(failing.Object);
                cache.Add(next.Object);
                for (var i = 0; i < 50 && next.Calls.Count == 0; i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Single(next.Calls);
            }
            finally
            {
                cache.Close();
            }
        }
    }
}
