/*
 * Tests two access-control repositories of the event server. One is the downtime repository, run
 * where no management-server database connection exists. The other is the alarm-settings
 * repository, which looks up an alarm priority by level through a faked alarms API client.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.EventServer.AccessControl.Infrastructure.Repository;
using VideoOS.EventServer.Alarms.RestApi.Client;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerAccessControlInfrastructureTests
    {
        // No connection string is stored for the management server database on this machine, so the
        // shared SQL connection manager fails where it opens its connection.
        [Fact]
        public void DowntimeQueryRunsToTheSqlConnectionAndEndsInItsOwnErrorNamingTheItems()
        {
            // Two ids, so the message must list both in brackets, in the order they were given,
            // separated by a semicolon and a space.
            var first = Guid.NewGuid();
            var second = Guid.NewGuid();

            // The repository wraps the connection failure in its own exception type. The original
            // failure is kept as InnerException.
            var error = Assert.Throws<ConnectionStateRegistrationException>(() =>
                new AccessControlDowntimesRepository(NullLogger.Instance).GetDowntimes(new[] { first, second }, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow));

            Assert.Equal($"Querying downtime for access control items [{first}; {second}] in database failed", error.Message);
            Assert.NotNull(error.InnerException);
        }

        [Fact]
        public async Task AlarmPriorityOfAnAccessControlAlarmIsTheAlarmsApisPriorityOfThatLevel()
        {
            var high = Guid.NewGuid();
            // The faked client answers the priorities call with two priorities, at levels 1 and 3.
            // No other client member is set up.
            var client = new InterfaceFake<IClient>().On(nameof(IClient.AlarmPriorities_GetAsync), args => Task.FromResult(new GetAlarmPrioritiesResponse
            {
                Array = new[]
                {
                    new AlarmPriorityConfig { Id = Guid.NewGuid(), Level = 1, Name = "Low" },
                    new AlarmPriorityConfig { Id = high, Level = 3, Name = "High" },
                }
            }));
            var repository = new AlarmSettingsRepository(client.Object);

            // Level 3 matches the entry named High. That entry's Id and Name are returned, and its
            // Level is returned as Number.
            var priority = await repository.GetAlarmPriorityAsync(3);
            Assert.Equal(high, priority.Id);
            Assert.Equal("High", priority.Name);
            Assert.Equal(3, priority.Number);

            // Level 2 matches neither entry, so the lookup yields null rather than throwing.
            Assert.Null(await repository.GetAlarmPriorityAsync(2));
        }
    }
}
