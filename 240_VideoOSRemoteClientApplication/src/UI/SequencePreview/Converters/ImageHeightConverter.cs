/*
 * A one-way WPF converter that multiplies a double by 4/3 and requires a double target type. For
 * example, 300 becomes 400. A null value gives 0, and `ConvertBack` throws.
 */
using System;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.Converters
{
    /// <summary>
    /// Convert bitmap image width to height
    /// </summary>
    class ImageHeightConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(double))
                throw new InvalidOperationException("The target must be a double.");

            if (value != null)
            {
                // The unboxing cast needs a boxed double. A boxed int or any other type throws
                // `InvalidCastException`.
                double width = (double) value;
                width *= 4.0 / 3.0;
                return width;
            }
            
            // Returns a boxed int 0, not a double.
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
