/*
 * Tests AccessControlAggregator. An event search on a server logged on at a closed port gives a
 * null response and records the server's connection error under that server. Creating a system for
 * two servers is refused with ArgumentException. The static event ordering sorts by each search
 * order in turn and leaves the order unchanged when no orders are given. The collection attribute
 * keeps these tests from running in parallel with others in the same collection.
 */
using System;
using System.Linq;
using System.ServiceModel;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;
using Xunit;

namespace VideoOS.Tests.EventServerCommunication
{
    [Collection("EnvironmentManager.Instance")]
    public class AccessControlAggregatorTests
    {
        [Fact]
        public void AnEventSearchOnAnEventServerThatIsNotThereGivesNoEventsAndTheServersConnectionError()
        {
            ServerId site = EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            var manager = new AccessControlClientManager();
            var aggregator = new AccessControlAggregator(manager);

            // Result blocks until every server has been asked. The failed server's exception lands
            // in the aggregation result instead of being thrown.
            SyntheticResponse<GetAccessControlEventsResp> result = aggregator.AggregateSyntheticGetAccessControlEventsAsync(
                new[] { site }, new GetAccessControlEventsParams { SearchId = Guid.NewGuid(), Page = 0, PageSize = 10 }).Result;

            Assert.Null(result.Response);
            Assert.IsAssignableFrom<CommunicationException>(result.AggregationResult.GetException(site));
            Assert.Empty(result.AggregationResult.ProperResults);
            // The client manager is closed only after the assertions pass, so a failing assertion
            // skips this call.
            manager.Close();
        }

        [Fact]
        public void CreatingASystemIsRefusedForMoreThanOneServerBeforeAnyServerIsAsked()
        {
            var aggregator = new AccessControlAggregator(new AccessControlClientManager());
            // Two distinct servers are enough to trigger the refusal. Their ports, 1 and 2, are
            // never contacted.
            var servers = new[] { new ServerId("XPCO", "127.0.0.1", 1, Guid.NewGuid()), new ServerId("XPCO", "127.0.0.1", 2, Guid.NewGuid()) };

            // GetAwaiter().GetResult rethrows the ArgumentException itself instead of an
            // AggregateException, which lets Assert.Throws match the type exactly.
            Assert.Throws<ArgumentException>(() => aggregator.AggregateCreateAccessControlSystemAsync(servers, new CreateAccessControlSystemParams()).GetAwaiter().GetResult());
        }

        private static AccessControlEventLine Line(string source, int minute) =>
            new AccessControlEventLine { SourceName = source, Time = new DateTime(2024, 1, 1, 12, minute, 0) };

        [Fact]
        public void EventsAreSortedByEachSearchOrderInTurn()
        {
            var events = new[] { Line("b", 1), Line("a", 1), Line("b", 3), Line("a", 2) };
            var orders = new SearchOrders
            {
                Orders = new[]
                {
                    new SearchOrder { Target = "SourceName", Direction = Direction.Ascending },
                    new SearchOrder { Target = "Time", Direction = Direction.Descending },
                }
            };

            // Sorted by source ascending, then by time descending within each source: a at 2 and
            // 1, then b at 3 and 1.
            var sorted = AccessControlAggregator.AggregateOrderAccessControlEvents(events, orders).ToList();

            Assert.Equal(new[] { "a2", "a1", "b3", "b1" }, sorted.Select(e => e.SourceName + e.Time.Minute));
        }

        [Fact]
        public void WithoutSearchOrdersTheEventsKeepTheirOrder()
        {
            var events = new[] { Line("b", 1), Line("a", 2) };

            // With null orders the same sequence comes back, b before a, in its original order.
            Assert.Equal(events, AccessControlAggregator.AggregateOrderAccessControlEvents(events, null).ToArray());
        }
    }
}
