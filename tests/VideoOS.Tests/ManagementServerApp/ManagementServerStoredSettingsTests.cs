using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Server;
using VideoOS.Tests.EventServer;
using Xunit;

namespace VideoOS.Tests.ManagementServerApp
{
    /// <summary>
    /// What the management server writes for a camera's motion detection, and the definition it
    /// reads for a hardware.
    /// </summary>
    public class ManagementServerStoredSettingsTests
    {
        private const string CameraId = "0f3c2a47-5b8e-4d61-9a27-3e5d7c1b2a90";

        [Fact]
        public void UpdatingOnlyTheEnabledFlagKeepsTheOtherMotionSettings()
        {
            var stored = new MotionDetectionSettings { MotionPixThreshold = 150, MotionPixCountThreshold = 500 };
            string written = null;
            var devices = new InterfaceFake<IDeviceComponent>()
                .On("QueryDeviceMotionDetection", a => new DeviceMotionDetectionDataContract { Id = CameraId, MotionDetectionXml = stored.Config2Xml() })
                .On("UpdateDeviceMotionDetection", a => written = (string)a[2]);
            var context = new InterfaceFake<IGeminiRequestContext>()
                .On("GetSecurityManagerService", a => new InterfaceFake<ISecurityManagerService>().Object)
                .On("CreateDeviceComponent", a => devices.Object);
            var update = new GenericObject2(CameraId, "MotionDetection", new[] { new ObjectProperty2("Id", CameraId), new ObjectProperty2("Enabled", false) });

            // The session log after the write needs the database, which is not here.
            Record.Exception(() => new DeviceMotionDetectionGeneric().UpdateObject2(context.Object, update, null, 0));

            var settings = new MotionDetectionSettings();
            settings.Xml2Config(written);
            Assert.False(settings.Enabled);
            Assert.True(settings.ManualSensitivity);
            Assert.Equal(150, settings.MotionPixThreshold);
            Assert.Equal(500, settings.MotionPixCountThreshold);
        }

        [Fact]
        public void AHardwaresDefinitionIsFoundByItsDigest()
        {
            var settings = new InterfaceFake<IDriverSettingsComponent>()
                .On("QueryHardwareDriverSettingsInfo", a => new HardwareDriverSettingsInfo { HardwareId = (string)a[0], DefinitionDigest = "q1Bz0mV3h8Kc5Yw2Rt7Ln4Xs6Pd9Fg0Jk1Ma2Nb3Oc4=" });
            var definitions = new InterfaceFake<IHardwareDefinitionComponent>()
                .On("QueryDefinition", a => (string)a[0] == "q1Bz0mV3h8Kc5Yw2Rt7Ln4Xs6Pd9Fg0Jk1Ma2Nb3Oc4=" ? "<definition/>" : null);
            var context = new InterfaceFake<IGeminiRequestContext>()
                .On("CreateDriverSettingsComponent", a => settings.Object)
                .On("CreateHardwareDefinitionComponent", a => definitions.Object);

            Assert.Equal("<definition/>", HardwareDefinition.QueryDefinitonXmlByHardwareId(context.Object, CameraId));
        }
    }
}
