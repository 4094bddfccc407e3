/*
 * Turns a bound collection of devices into display text: their names joined with commas, or the
 * localized all-devices text when the value is empty or is not a device collection.
 */
namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using resources;
    using VideoOS.Shared.ServerAPI;

    public class DeviceOptionTextConverterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IEnumerable<Device> devices && devices.Any())
            {
                return string.Join(", ", devices.Select(d => d.Name));
            }

            return Strings.EvidenceLockAllDevices;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way, so converting back throws.
            throw new NotImplementedException();
        }
    }

}
