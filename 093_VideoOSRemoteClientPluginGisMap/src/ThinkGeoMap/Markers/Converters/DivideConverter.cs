using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Converters
{
    /// <summary>
    /// A length divided by the parameter: a marker's tooltip offset from its tile, for example (diameter 30 with 1.5 gives 20).
    /// </summary>
    public class DivideConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) / System.Convert.ToDouble(parameter.ToString().Trim(), CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
