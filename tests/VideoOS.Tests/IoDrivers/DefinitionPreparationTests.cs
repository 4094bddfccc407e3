/*
 * Runs, in order, the three steps that prepare a new driver's definition and checks the devices
 * that result. A second test stamps a driver number and a device pack version on the driver
 * element. It also shows that a definition without a driver element is refused.
 */
using System.Xml;
using VideoOS.Common.Integration.Definition;
using Xunit;

namespace VideoOS.Tests.IoDrivers
{
	public class DefinitionPreparationTests
	{
		[Fact]
		public void NewDriverDefinitionRepeatsDevicesInitializesTheirSettingsAndDropsIds()
		{
			string xml = "<definition><driver><name>d</name></driver><hardware><devices>" +
				"<device ID=\"a\" repeatcount=\"3\"><capabilities hwid=\"device:0.0\"><capability name=\"FPS\" type=\"FPSType\" /><capability name=\"Codec\" type=\"CodecType\" initset=\"false\" /></capabilities></device>" +
				"</devices></hardware></definition>";

			// As HardwareDriverBase.PrepareDefinitionXml prepares a new driver's definition.
			var doc = new XmlDocument();
			// Trace: one device with repeatcount 3 becomes three devices, each with repeatcount 1.
			// FPS has no initset and gets initset true, while Codec keeps its explicit false.
			// Every copy loses its ID attribute.
			doc.LoadXml(DefinitionUtility.RemoveIdsFromHardwareDefinitionXml(DefinitionUtility.EnsureAllSettingsInitialized(DefinitionUtility.ExpandRepeatCount(xml))));

			var devices = doc.SelectNodes("/definition/hardware/devices/device");
			Assert.Equal(3, devices.Count);
			foreach (XmlElement device in devices)
			{
				Assert.False(device.HasAttribute("ID"));
				Assert.Equal("1", device.GetAttribute("repeatcount"));
				Assert.Equal("true", ((XmlElement)device.SelectSingleNode("capabilities/capability[@name='FPS']")).GetAttribute("initset"));
				Assert.Equal("false", ((XmlElement)device.SelectSingleNode("capabilities/capability[@name='Codec']")).GetAttribute("initset"));
			}
		}

		[Fact]
		public void DeviceDriverDefinitionGetsItsDriverNumberAndDevicePackVersion()
		{
			string xml = "<definition><driver id=\"x\"><name>d</name></driver><hardware /></definition>";

			var doc = new XmlDocument();
			// The number is inserted first and the pack version second, both as attributes on the
			// same driver element; 712 becomes the text "712".
			doc.LoadXml(DefinitionUtility.InsertDevicePackVersion(DefinitionUtility.InsertDriverNumberInHardwareDefinitionXml(xml, 712), "13.1a"));

			var driver = (XmlElement)doc.SelectSingleNode("/definition/driver");
			Assert.Equal("712", driver.GetAttribute("number"));
			Assert.Equal("13.1a", driver.GetAttribute("devicepackversion"));
			// A bare definition has no driver element to carry the number, so the insert throws
			// InvalidDefinitionException.
			Assert.Throws<InvalidDefinitionException>(() => DefinitionUtility.InsertDriverNumberInHardwareDefinitionXml("<definition />", 1));
		}
	}
}
