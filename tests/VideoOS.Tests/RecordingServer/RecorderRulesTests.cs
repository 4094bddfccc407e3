extern alias RecordingServer;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Media;
using VideoOS.Platform.Primitives;
using RecordingServer::VideoOS.Recorder;
using RecordingServer::VideoOS.Recorder.RuleActions;
using RecordingServer::VideoOS.Recorder.WebServer;
using Xunit;

namespace VideoOS.Tests.RecordingServer
{
    /// <summary>
    /// The rules the recording server's commands rest on: a frame rate rounded to what a device
    /// allows, the event server settings of a hardware, a driver definition's checks, and what is
    /// sent in place of restricted media and as the privacy mask.
    /// </summary>
    public class RecorderRulesTests
    {
        private const string DefinitionXml = @"<definition schemaid=""http://www.VideoOS.example/Driver/Definition/Schema/Version1"">
  <driver id=""5B1A6E0C-7D4F-4C2B-9E3A-1F8D6C5B4A31"" versionid=""1"" number=""30001""><version>1.0</version><name>Test driver</name></driver>
  <types>
    <type name=""FpsType"" referenceid=""6527C12A-06F1-4F58-A2FE-6640C61707E0""><typedef typename=""enumeration"" datatype=""string""><enumeration><defaultvalue>10</defaultvalue><value><name>5</name></value><value><name>10</name></value><value><name>15</name></value><value><name>30</name></value></enumeration></typedef></type>
    <type name=""QualityType"" referenceid=""11111111-2222-3333-4444-555555555555""><typedef typename=""data"" datatype=""int""><data><minvalue>1</minvalue><maxvalue>30</maxvalue><resolution>4</resolution><defaultvalue>5</defaultvalue></data></typedef></type>
    <type name=""HostType"" referenceid=""9F739984-A2C0-4E09-AAB6-97F229E9F208""><typedef typename=""data"" datatype=""string""><data /></typedef></type>
    <type name=""PortType"" referenceid=""AF8875BC-7B45-4EBC-92DC-4E3959810A2E""><typedef typename=""data"" datatype=""int""><data /></typedef></type>
  </types>
  <hardware>
    <implementation><assemblyfilename>Test.dll</assemblyfilename><assemblyclassname>Test.Hardware</assemblyclassname><tag /></implementation>
    <capabilities hwid=""hardware"">
      <capability type=""HostType""><name>EventHost</name></capability>
      <capability type=""PortType""><name>EventPort</name></capability>
    </capabilities>
    <devices>
      <device typereferenceid=""NETWORKCAMERA"">
        <implementation><assemblyfilename>Test.dll</assemblyfilename><assemblyclassname>Test.Camera</assemblyclassname><tag /></implementation>
        <capabilities hwid=""device:1.0"">
          <capability type=""FpsType""><name>Fps</name></capability>
          <capability type=""QualityType""><name>Quality</name></capability>
        </capabilities>
      </device>
    </devices>
  </hardware>
</definition>";

        private static CapabilitiesCollection DeviceCapabilities(MainDefinition definition)
        {
            return definition.HardwareDefinition.GetDeviceDefinition(new DeviceHwid("device:1.0")).Capabilities;
        }

        [Fact]
        public void FrameRateIsRoundedToAnAllowedValue()
        {
            CapabilitiesCollection capabilities = DeviceCapabilities(MainDefinition.LoadXml(DefinitionXml));
            CapabilityDefinition fps = capabilities.FindByTypeReferenceId(TypeReferenceIds.Fps);
            CapabilityDefinition quality = capabilities.FindByTypeReferenceId(new Guid("11111111-2222-3333-4444-555555555555"));

            Assert.Equal("15", DefinitionUtility.RoundCapabilityValue(DefinitionUtility.RoundingMethod.HigherOrEqual, fps, 12.5));
            Assert.Equal("10", DefinitionUtility.RoundCapabilityValue(DefinitionUtility.RoundingMethod.LowerOrEqual, fps, 12.5));
            Assert.Equal("30", DefinitionUtility.RoundCapabilityValue(DefinitionUtility.RoundingMethod.HigherOrEqual, fps, 50));
            // Steps of the resolution from the minimum (1, 5, 9, 13 ...), within the limits.
            Assert.Equal("13", DefinitionUtility.RoundCapabilityValue(DefinitionUtility.RoundingMethod.HigherOrEqual, quality, 12.5));
            Assert.Equal("30", DefinitionUtility.RoundCapabilityValue(DefinitionUtility.RoundingMethod.Nearest, quality, 99));
        }

        [Fact]
        public void EventServerSettingsAreReplacedNotKept()
        {
            MainDefinition definition = MainDefinition.LoadXml(DefinitionXml);
            DriverSettings prepared = DefinitionUtility.PrepareEventSettings(definition, 5432, "recorder.local", 5433);
            Assert.Equal("recorder.local", prepared.Get("hardware", "EventHost"));
            Assert.Equal("5432", prepared.Get("hardware", "EventPort"));

            var stored = new DriverSettings();
            stored.Set("hardware", "EventHost", "old.host");
            stored.Set("hardware", "Other", "kept");
            DefinitionUtility.RemoveCapabilities(stored, definition);
            Assert.Null(stored.Get("hardware", "EventHost"));
            Assert.Equal("kept", stored.Get("hardware", "Other"));
        }

        [Fact]
        public void DefinitionNamingAnUnknownTypeIsInvalid()
        {
            MainDefinition.LoadXml(DefinitionXml).ValidateSemantics();

            MainDefinition broken = MainDefinition.LoadXml(DefinitionXml.Replace(@"type=""QualityType""", @"type=""NoSuchType"""));
            Assert.Throws<InvalidDefinitionException>(() => broken.ValidateSemantics());
        }

        [Fact]
        public void RestrictedMediaIsReplacedByItsPlaceholder()
        {
            byte[] noAccess = Bytes(RestrictedDataProvider.RestrictedData(DeviceTypeEnum.Camera, DateTime.UtcNow, 7, false));
            byte[] restricted = Bytes(RestrictedDataProvider.RestrictedData(DeviceTypeEnum.Camera, DateTime.UtcNow, 7, true));
            // A video packet whose picture, after the 32-byte header, is a JPEG; restricted media shows another picture.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { noAccess[32], noAccess[33] });
            Assert.NotEqual(noAccess.Skip(32), restricted.Skip(32));
        }

        private static byte[] Bytes(ReadOnlySharedBuffer buffer)
        {
            using (buffer)
            {
                byte[] data = new byte[buffer.Length];
                buffer.CopyTo(0, data, 0, buffer.Length);
                return data;
            }
        }

        [Fact]
        public void PrivacyMaskIsSentOnOneLine()
        {
            const string mask = "<mask>\r\n  <methods>\r\n    <solid id=\"1\" motionDetection=\"false\" removable=\"true\" />\r\n  </methods>\r\n  <grid size=\"8x8\">\r\n    <cells>\r\n      <cell x=\"0\" y=\"0\" methodId=\"1\" />\r\n    </cells>\r\n  </grid>\r\n</mask>";
            string text = PrivacyMaskTransportConverter.Transform(PrivacyMaskTransportConverter.LatestVersion, new PrivacyMaskConfiguration(DateTime.UtcNow, true, mask));
            Assert.StartsWith("<mask>", text);
            Assert.DoesNotContain("\n", text);

            Assert.Equal(string.Empty, PrivacyMaskTransportConverter.Transform(1, PrivacyMaskConfiguration.EmptyMask));
            Assert.Equal("none", PrivacyMaskTransportConverter.Transform(1, PrivacyMaskConfiguration.EmptyMask, true));
        }

        [Fact]
        public void ARuleLogTextKeepsItsLiteralBracesBesideAPlaceholder()
        {
            var action = new LogServerEntryRuleAction(null, null, Guid.Empty, "{x} by $RuleName$", null);
            string text = (string)typeof(LogServerEntryRuleAction).GetField("_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(action);
            // Execute formats the stored text with the placeholders' values.
            Assert.Equal("{x} by Rule", string.Format(CultureInfo.InvariantCulture, text, "Rule"));
        }
    }
}
