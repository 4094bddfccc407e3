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

        [Fact]
        public void ASavedPresetConfigurationLoadsBackWithItsFormatExpression()
        {
            DevicePresetConfiguration config = DevicePresetConfiguration.LoadXml("<ptzpresets><presettype>internal</presettype><internal>" +
                "<isnumbered>false</isnumbered><minnumber>1</minnumber><maxnumber>64</maxnumber><formatexpression>^P\\d+$</formatexpression>" +
                "<canloadfromdevice>true</canloadfromdevice><cansetpreset>true</cansetpreset><speedsupport>false</speedsupport></internal></ptzpresets>");

            DevicePresetConfiguration read = DevicePresetConfiguration.LoadXml(config.SaveAsXml());

            Assert.Equal(64, read.Internal.MaximumNumber);
            Assert.Equal("^P\\d+$", read.Internal.FormatExpression);
        }
    }
}
