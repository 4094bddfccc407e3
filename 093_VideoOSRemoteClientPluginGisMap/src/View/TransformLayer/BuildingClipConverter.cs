/*
 * A multi-binding converter that can also be used directly as a XAML markup extension, because
 * ProvideValue returns the instance itself. It yields the second bound value as a StreamGeometry
 * only when the first bound value is true, and returns null otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer
{
    public class BuildingClipConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A first value that is false, null or not a bool gives null. A second value that is
            // not a StreamGeometry also gives null.
            if (values[0] as bool? == true)
            {
                var clipPath = values[1] as StreamGeometry;
                return clipPath;
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
