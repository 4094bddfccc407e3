#nullable disable

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.Converters
{
    /// <summary>
    /// Converter that returns the visibility value based on given multivalues, of whom the first one is specifying if the iconImage background should be visible.
    /// </summary>
    internal sealed class DeviceBackgroundToVisibilityConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
        /// <summary>
        /// Expects at least two bool values; missing or non-bool entries throw.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // When the first value is true, it wins regardless of the second.
            if ((bool)values[0])
            {
                return Visibility.Visible;
            }
            else
            {
                // Hidden keeps the element's layout space, unlike Collapsed.
                if(!(bool)values[1])
                    return Visibility.Hidden;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// One-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
