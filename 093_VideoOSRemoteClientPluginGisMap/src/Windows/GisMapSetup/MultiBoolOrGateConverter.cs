/*
 * Combines several bound booleans with a logical OR for a XAML MultiBinding. ProvideValue returns
 * the instance itself, so the converter can be written inline as a markup extension.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup
{
    public class MultiBoolOrGateConverter : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Each value is unboxed to bool, so a non-boolean entry such as an unset binding value
            // throws InvalidCastException. An empty array yields false.
            foreach (bool value in values)
            {
                if (value)
                {
                    return true;
                }
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
