using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.VideoWall.Util
{
    /// <summary>
    /// A helper class to convert the width dimension of the text in combo boxes.
    /// </summary>
    internal class ComboBoxWidthConverter : IValueConverter
    {
        /// <summary>
        /// Converts the width to the new width.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The new width of the combo box text.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown when targetType is not a double.</exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(double))
            {
                throw new InvalidOperationException("The target must be a double.");
            }

            if (value != null)
            {
                // The bound width is halved and then scaled by 0.7, for example 400 becomes 140.
                // value must be a boxed double, or the cast throws.
                double convertedValue = ((double)value/2)*0.7;
                return convertedValue;
            }

            // A null width gives a fixed 150, boxed as an int rather than a double.
            return 150;
        }

        /// <summary>
        /// This method has not yet been implemented and throws an exception.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException">Throws when called.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
