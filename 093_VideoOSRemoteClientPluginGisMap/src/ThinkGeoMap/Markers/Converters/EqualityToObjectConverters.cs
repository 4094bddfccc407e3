/*
 * Multi-value converters that return one of two configured values, depending on whether all bound
 * inputs are equal. The generic base does the comparison, and the subclasses only preset the pair
 * as strings, booleans or Visibility. Each class is also a markup extension that returns itself,
 * so XAML can create it inline inside a MultiBinding without a resource entry.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Converters
{
    public class EqualityToObjectMultiConverter<T> : MarkupExtension, IMultiValueConverter
    {
        public T EqualValue { get; set; }
        public T NotEqualValue { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// Each value is compared with the first using its own Equals, so boxed values of different
        /// types differ: an int 1 and a double 1.0 give NotEqualValue. An empty or single-value
        /// array has nothing that differs and gives EqualValue.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // if any value in values differs from the first
            if (values.Any(o => !o.Equals(values[0])))
            {
                return NotEqualValue;
            }
            return EqualValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only, so bindings that use it must not write back.
            throw new NotSupportedException();
        }
    }

    public class EqualityToStringMultiConverter : EqualityToObjectMultiConverter<string>, IMultiValueConverter
    {
        public EqualityToStringMultiConverter()
        {
            EqualValue = "Equal";
            NotEqualValue = "Not Equal";
        }
    }

    public class EqualityToBoolMultiConverter : EqualityToObjectMultiConverter<bool>, IMultiValueConverter
    {
        public EqualityToBoolMultiConverter()
        {
            EqualValue = true;
            NotEqualValue = false;
        }
    }

    /// <summary>
    /// Shows an element while all the values are equal and collapses it otherwise.
    /// </summary>
    public class EqualityToVisibilityMultiConverter : EqualityToObjectMultiConverter<Visibility>, IMultiValueConverter
    {
        public EqualityToVisibilityMultiConverter()
        {
            EqualValue = Visibility.Visible;
            NotEqualValue = Visibility.Collapsed;
        }
    }
}
