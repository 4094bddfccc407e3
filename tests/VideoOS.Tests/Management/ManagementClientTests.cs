/*
 * Checks that ServerConnection.ServerPort accepts only 1 to 65535. Setting 0 or 65536 throws
 * InvalidPropertyValueException with a message that names the broken bound.
 */
using VideoOS.Management.Client;
using Xunit;

namespace VideoOS.Tests.Management
{
    public class ManagementClientTests
    {
        [Fact]
        public void ServerConnectionRefusesPortsOutsideTheRangeAndKeepsItsPort()
        {
            var connection = new ServerConnection("127.0.0.1") { ServerPort = 8080 };

            var belowMin = Assert.Throws<InvalidPropertyValueException>(() => connection.ServerPort = 0);
            Assert.Contains("'ServerPort' must be greater than or equal to '1'", belowMin.Message);
            var aboveMax = Assert.Throws<InvalidPropertyValueException>(() => connection.ServerPort = 65536);
            Assert.Contains("'ServerPort' must be less than or equal to '65535'", aboveMax.Message);

            // Both refused sets must leave the earlier value 8080 in place, so the check happens
            // before anything is stored.
            Assert.Equal(8080, connection.ServerPort);
        }
    }
}
