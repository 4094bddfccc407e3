using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.Converters
{
    /// <summary>
    /// Flip a boolean value into its opposite.
    /// </summary>
    public class InvertedBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">a boolean</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>boolean opposite of value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed bool is accepted. Null or any other type, including a nullable bool
            // that holds null, throws instead of returning a default.
            if (value is bool)
            {
                return !((bool)value);
            }
            // Throwing here surfaces binding mistakes straight away rather than letting them
            // silently show a wrong value.
            throw new ArgumentException();
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>throws NotSupportedException</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter works one way only, so it must not be used on a TwoWay or
            // OneWayToSource binding.
            throw new NotSupportedException();
        }
    }
}
