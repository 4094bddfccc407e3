/*
 * Turns a bound set of devices into display text for one-way WPF binding. Names are joined by ",
 * ", so devices A and B give "A, B". A null, non-device or empty value gives the localized
 * all-devices text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.resources;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock
{
    public class DeviceOptionTextConverterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable<Device> devices = value as IEnumerable<Device>;
            if (devices != null && devices.Any())
            {
                return string.Join(", ", devices.Select(d => d.Name));
            }
            else
            {
                return Strings.EvidenceLockAllDevices;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
