/*
 * Inverts a boolean in both binding directions. A non-null value is cast to bool and negated, and
 * null becomes false in both Convert and ConvertBack.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.Converters
{
    /// <summary>
    /// Returns the opposite of a boolean value so that masks can be correctly hidden
    /// </summary>
    public class ShowMaskVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
#pragma warning disable RCS1003
                // A value that is not a bool makes the cast throw InvalidCastException.
                // targetType, parameter and culture are ignored.
                return !(bool)value;
#pragma warning restore RCS1003
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
#pragma warning disable RCS1003
                return !(bool)value;
#pragma warning restore RCS1003
            }

            return false;
        }
    }
}
