/*
 * Turns a device Guid bound in the export UI into that device's name from the current server
 * configuration; values that aren't Guids give null, unknown ids give an empty string, and
 * ConvertBack throws.
 */
using System;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Export.Converters {
	public class DeviceIdToDeviceNameConverter : IValueConverter {
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if (value.GetType() != typeof(Guid)) {
				return null;
			}
			Guid deviceId = (Guid)value;
			var device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
			if (device != null) {
				return device.Name;
			}
			return "";
		}
		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
