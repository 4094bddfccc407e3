/*
 * Loads driver settings from properties XML, reloads them and watches SettingsChanged.
 * UpdateOrDelete changes what differs, deletes what the new XML leaves out, and reports only those
 * settings. OverwriteAll reports every loaded setting even when nothing changed. A third test
 * reads a device's PTZ support from its deviceptz section, where settings are found by their type
 * reference ids.
 */
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using Xunit;

namespace VideoOS.Tests.IoDrivers
{
	public class DriverSettingsTests
	{
		/// <summary>
		/// Builds one settings section for the given hwid from alternating name and value
		/// arguments, so the count of arguments has to be even.
		/// </summary>
		private static string Settings(string section, params string[] namesAndValues)
		{
			string settings = "";
			for (int i = 0; i < namesAndValues.Length; i += 2)
				settings += "<setting><name>" + namesAndValues[i] + "</name><value>" + namesAndValues[i + 1] + "</value></setting>";
			return "<properties><settings hwid=\"" + section + "\">" + settings + "</settings></properties>";
		}

		[Fact]
		public void DeviceSettingsUpdateChangesDeletesAndReportsOnlyWhatDiffers()
		{
			// The handler keeps only the latest event's array, so the asserts see just the reload
			// that follows.
			var settings = new DriverSettings(Settings("device:0.0", "FPS", "8", "Codec", "MJPEG", "Quality", "70"));
			SettingChangedEventData[] reported = null;
			settings.SettingsChanged += (s, e) => reported = e.SettingsEvents;

			// A device's settings update (DeviceBase.UpdateSettings) loads the new XML with UpdateOrDelete.
			settings.LoadXml(Settings("device:0.0", "FPS", "12", "Codec", "MJPEG"), SettingsLoadMethod.UpdateOrDelete);

			Assert.Equal("12", settings.Get("device:0.0", "FPS"));
			Assert.Null(settings.Get("device:0.0", "Quality"));
			// Trace: FPS goes from 8 to 12 and is Modified. Codec stays MJPEG and is not reported.
			// Quality is absent from the new XML and is Deleted. The names are sorted so that
			// report order does not matter.
			Assert.Equal(new[] { "FPS:Modified", "Quality:Deleted" },
				reported.Select(r => r.Setting.Name + ":" + r.Action).OrderBy(n => n).ToArray());
		}

		[Fact]
		public void HardwareSettingsOverwriteReportsEverySettingForTheDriverToApply()
		{
			var settings = new DriverSettings(Settings("hardware:0", "Port", "80"));
			SettingChangedEventData[] reported = null;
			settings.SettingsChanged += (s, e) => reported = e.SettingsEvents;

			// The same Port value of 80 is loaded again and still reported exactly once.
			settings.LoadXml(Settings("hardware:0", "Port", "80"), SettingsLoadMethod.OverwriteAll);

			Assert.Equal("Port", Assert.Single(reported).Setting.Name);
		}

		[Fact]
		public void DevicePtzSupportIsReadFromItsPtzSettingsByTypeReference()
		{
			string xml = "<properties><settings hwid=\"device:0.0\"><setting><name>FPS</name><value>8</value></setting></settings>" +
				"<settings hwid=\"deviceptz:0.0\">" +
				"<setting type=\"" + TypeReferenceIds.PtzEnabled + "\"><name>PTZEnabled</name><value>true</value></setting>" +
				"<setting type=\"" + TypeReferenceIds.PtzDiagonalSupport + "\"><name>PTZDiagonalSupport</name><value>True</value></setting>" +
				"<setting type=\"" + TypeReferenceIds.PtzPan + "\"><name>pan</name><value>&lt;control&gt;&lt;absolutesupport&gt;true&lt;/absolutesupport&gt;&lt;relativesupport&gt;false&lt;/relativesupport&gt;&lt;/control&gt;</value></setting>" +
				"</settings></properties>";

			// The pan value is escaped XML inside the setting's value; parsed, it gives absolute
			// true and relative false. Tilt, home and presets have no setting at all and all read
			// false.
			var utilities = new DeviceSettingUtilities(xml);

			Assert.True(utilities.IsPtzEnabled);
			Assert.True(utilities.PtzSupport.Diagonal);
			Assert.False(utilities.IsPtzHomeSupported);
			Assert.True(utilities.Pan.Absolute);
			Assert.False(utilities.Pan.Relative);
			Assert.False(utilities.Tilt.Absolute);
			Assert.False(utilities.IsPresetEnabled);
		}
	}
}
