using System;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Export.ExportDetailsDialog
{
    public class DeviceIdToDeviceNameConverter : IValueConverter
    {
        /// <summary>
        /// Converts the device id, supplied as the input parameter "value", to a string containing the device's name.
        /// If nothing was found, a null-object is returned.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed Guid is accepted. Any other type, including a string form of a Guid,
            // yields null.
            if (value == null || value.GetType() != typeof(Guid))
            {
                return null;
            }
            Guid g = (Guid)value;
            // An unknown device id gives an empty string rather than null, so the binding shows
            // nothing instead of its fallback.
            VideoOS.Shared.ServerAPI.Device device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(g);
            if (device != null)
            {
                return device.Name;
            }
            else
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
