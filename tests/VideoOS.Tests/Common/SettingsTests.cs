/*
 * Writes driver settings and PTZ presets to their XML forms and checks the values read back.
 * DriverSettings values are keyed by section and name. Presets are checked by comparing the whole
 * XML output before and after a load.
 */
using VideoOS.Common;
using VideoOS.Common.Drivers;
using Xunit;

namespace VideoOS.Tests.Common
{
    public class SettingsTests
    {
        [Fact]
        public void DriverSettingsWrittenToXmlAreReadBack()
        {
            var settings = new DriverSettings();
            settings.Set("hardware", "Framedelay", "10");
            settings.Set("device:0", "Duration", "60");

            var loaded = new DriverSettings(settings.SaveAsXml());

            Assert.Equal("10", loaded.Get("hardware", "Framedelay"));
            Assert.Equal("60", loaded.Get("device:0", "Duration"));
            Assert.Equal("hwid", loaded.SectionAttributeText);
        }

        [Fact]
        public void PresetsWithPtzArgsWrittenToXmlAreReadBack()
        {
            var args = new PTZArgs();
            args.SetMovement("pan", 0.25);
            args.SetAuto("focus", true);
            var presets = new Presets();
            // The first preset uses the constructor with a leading integer and movement arguments,
            // and the second the constructor without one and with empty arguments, so both forms
            // get written.
            presets.Add(new Preset(1, "Door", "Front door", args, false));
            presets.Add(new Preset("Gate", "", new PTZArgs(), true));

            var loaded = new Presets();
            loaded.LoadXml(presets.SaveAsXml());

            Assert.Equal(2, loaded.Count);
            string xml = loaded.SaveAsXml();
            // Saving the loaded presets must reproduce the first XML exactly, so any field that
            // LoadXml drops or changes shows up as a mismatch.
            Assert.Equal(presets.SaveAsXml(), xml);
            Assert.Contains("<movement><name>pan</name><value>0.25</value></movement>", xml);

            // Loading again replaces the presets held, as when the same XML is set twice.
            loaded.LoadXml(xml);
            Assert.Equal(2, loaded.Count);
        }
    }
}
