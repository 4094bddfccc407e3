using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Definition;
using Xunit;

namespace VideoOS.Tests.Integration
{
    public class DefinitionSettingsTests
    {
        [Fact]
        public void AnEmptyExportConfigurationGivesTheDefaults()
        {
            AviConfigData config = AviConfigData.FromXml("<AviGen />");

            Assert.False(config.GetCodec);
            Assert.Null(config.TempDirectory);
        }
    }
}
