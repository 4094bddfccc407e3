/*
 * Checks that AggregationHelper.AggregateAsync keeps each source's outcome under that source:
 * values in the proper results, exceptions in the exception results. A source listed twice faults
 * the combined task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.Shared.Aggregation;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerSharedTests
    {
        [Fact]
        public void AggregationKeepsEachSourcesValueOrFaultApart()
        {
            var result = AggregationHelper.AggregateAsync(new[] { "server1", "server2", "server3" }, server =>
                Task.Run(() => server != "server2" ? server.Length : throw new InvalidOperationException(server + " did not answer"))).Result;

            Assert.Equal(new[] { "server1", "server3" }, result.ProperResultSources.OrderBy(s => s));
            // The value is the source name's length: "server3" has 7 characters.
            Assert.Equal(7, result.GetResult("server3"));
            Assert.Equal(new[] { "server2" }, result.ExceptionResultSources);
            Assert.Equal("server2 did not answer", result.GetException("server2").Message);

            // A source asked twice cannot hold two outcomes: the combined task faults.
            var twice = AggregationHelper.AggregateAsync(new[] { "server1", "server1" }, server => Task.FromResult(1));
            // Wait wraps the task's fault in an AggregateException. Its inner exception is the
            // ArgumentException raised for the duplicate source.
            Assert.IsType<ArgumentException>(Assert.Throws<AggregateException>(() => twice.Wait()).InnerException);
        }
    }
}
