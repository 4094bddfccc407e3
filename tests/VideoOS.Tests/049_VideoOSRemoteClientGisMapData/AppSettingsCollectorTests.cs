/*
 * Checks that GetMaxFileSize returns the given fallback, here 1234, when no setting has the
 * requested key.
 */
using VideoOS.RemoteClient.GisMapData.Utilities;
using Xunit;

namespace VideoOS.Tests.RemoteClientGisMapData
{
    public class AppSettingsCollectorTests
    {
        [Fact]
        public void AMissingFileSizeSettingGivesTheFallback()
        {
            Assert.Equal(1234, AppSettingsCollector.GetMaxFileSize("SmartMap.NoSuchMaxFileSize", 1234));
        }
    }
}
