/*
 * Computes the X offset that centres a label over a wider area: half the total width minus half
 * the text width.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Converters
{
    public class LabelXAlignmentConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must be boxed doubles. Any other type, such as an unset value, makes the
            // cast throw.
            var textWidth = (double)values[0];
            var totalWidth = (double)values[1];

            // A text 40 wide in a total of 100 gives -20 + 50 = 30, which leaves 30 on each side.
            return ((textWidth / 2) * -1) + (totalWidth / 2);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
