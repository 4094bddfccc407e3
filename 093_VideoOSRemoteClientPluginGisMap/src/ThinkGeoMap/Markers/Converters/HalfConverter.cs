using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Converters
{
    /// <summary>
    /// Half of a length, times the parameter's sign factor: with -1 a child is moved back by half its size, so that it
    /// centres on its position (a marker's alarm ring on its tile, for example: diameter 40 gives -20).
    /// </summary>
    public class HalfConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var factor = parameter == null ? 1.0 : System.Convert.ToDouble(parameter.ToString().Trim(), CultureInfo.InvariantCulture);
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) / 2 * factor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
