/*
 * Picks a location's brush from bound state, where having cameras wins over being active. Each of
 * those two cases supplies a colour string that is parsed into a new brush; otherwise a ready-made
 * default brush is passed through as it is. By position, the inputs are hasCameras, active, the
 * camera colour, the active colour and the default brush.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Converters
{
    public class SelectedLocationColorMultiConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string colorHex = string.Empty;

            // Any unset input returns an empty string instead of a brush.
            if (values.Any(val => val == DependencyProperty.UnsetValue))
                return colorHex;

            bool hasCameras = (bool)values[0];
            bool active = (bool)values[1];
            if (hasCameras)
            {
                colorHex = values[2] as string;
            }
            else if (active)
            {
                colorHex = values[3] as string;
            }
            else
            {
                return values[4] as SolidColorBrush; // default
            }

            // A string that can't be parsed makes ColorConverter throw. A result that is not a
            // Color falls back to black.
            var converter = ColorConverter.ConvertFromString(colorHex);
            if (converter is Color color)
            {
                return new SolidColorBrush(color);
            }

            return new SolidColorBrush(Colors.Black);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
