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

        [Fact]
        public void ARelativeTagPathNamesTheFolderWithSpaces()
        {
            MainDefinition definition = MainDefinition.LoadXml("<definition><driver id=\"5B1A6E0C-7D4F-4C2B-9E3A-1F8D6C5B4A31\"><version>1.0</version><name>d</name></driver><hardware>" +
                "<implementation><assemblyfilename>D.dll</assemblyfilename><assemblyclassname>D.Hardware</assemblyclassname><tag>C:\\Drivers\\My Driver\\d.xml</tag></implementation>" +
                "<devices /></hardware></definition>");

            definition.UpdateImplementationDetailPathNamesToRelative(null, "C:\\Drivers");

            Assert.Equal("My Driver\\d.xml", definition.HardwareDefinition.Base.implementation.tag);
        }
    }
}
