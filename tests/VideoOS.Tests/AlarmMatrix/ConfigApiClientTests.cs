/*
 * Checks that ConfigAPIClient reports a failed connection as a WCF CommunicationException from
 * Initialize. After that failure the client stays unconnected, and a later GetAlarmDefinitions
 * call throws as well instead of returning a result.
 */
using System;
using System.ServiceModel;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using Xunit;

namespace VideoOS.Tests.AlarmMatrix
{
    public class ConfigApiClientTests
    {
        [Fact]
        public void ConnectingToAManagementServerThatIsNotThereEndsInTheServiceErrorAndLeavesTheClientUnconnected()
        {
            // A basic user reaches the configuration service over https; nothing listens at this port.
            var client = new ConfigAPIClient { ServerAddress = "127.0.0.1", Serverport = 1, BasicUser = true, Username = "user", Password = "secret" };

            Assert.ThrowsAny<CommunicationException>(() => client.Initialize());
            Assert.False(client.Connected);
            Assert.ThrowsAny<CommunicationException>(() => client.GetAlarmDefinitions());
        }
    }
}
