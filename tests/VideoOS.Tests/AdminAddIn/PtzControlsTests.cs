/*
 * Checks that DeviceSettingUtilities finds a camera's PTZ settings under the hwid of its PTZ
 * section, which is built from the device type and index. Each setting value is escaped XML that
 * PtzSetting parses for absolute and relative support; a flag missing from the value reads as
 * false. The PtzEnabled setting feeds PtzSupport and is not counted among the controls. A camera
 * at index 3 has no section with a matching hwid, so its control list is empty.
 */
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
	public class PtzControlsTests
	{
		[Fact]
		public void ACameraOffersTheControlSettingsOfItsPtzSectionToThePresetDialog()
		{
			// As Device.SettingUtilities builds it: from the hardware's settings, the device's type and index.
			string ptzSection = new DevicePtzHwid(DeviceTypeEnum.Camera, 2).Text;
			string xml = "<properties><settings hwid=\"" + ptzSection + "\">" +
				"<setting type=\"" + TypeReferenceIds.PtzEnabled + "\"><name>PTZEnabled</name><value>true</value></setting>" +
				"<setting type=\"" + TypeReferenceIds.PtzPan + "\"><name>pan</name><value>&lt;control&gt;&lt;absolutesupport&gt;true&lt;/absolutesupport&gt;&lt;/control&gt;</value></setting>" +
				"<setting type=\"" + TypeReferenceIds.PtzZoom + "\"><name>zoom</name><value>&lt;control&gt;&lt;relativesupport&gt;true&lt;/relativesupport&gt;&lt;/control&gt;</value></setting>" +
				"</settings></properties>";

			var utilities = new DeviceSettingUtilities(new DriverSettings(xml), DeviceTypeEnum.Camera, 2);

			Assert.True(utilities.PtzSupport.Enabled);
			PtzSetting[] controls = utilities.PtzControls;
			Assert.Equal(new[] { "pan", "zoom" }, controls.Select(c => c.SettingName).ToArray());
			Assert.Equal(TypeReferenceIds.PtzPan.ToString(), controls[0].TypeId);
			Assert.True(controls[0].Absolute);
			Assert.False(controls[0].Relative);
			Assert.True(controls[1].Relative);
			Assert.Empty(new DeviceSettingUtilities(new DriverSettings(xml), DeviceTypeEnum.Camera, 3).PtzControls);
		}
	}
}
