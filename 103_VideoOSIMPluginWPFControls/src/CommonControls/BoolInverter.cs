/*
 * Converts a bool to its negation in both directions, so a binding can invert a flag; as a markup
 * extension it returns itself, letting XAML use it inline without declaring a resource.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.IM.Plugin.WPFControls.CommonControls
{
    // Bool to inverted Bool converter
    public class BoolInverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
