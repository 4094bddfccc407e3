/*
 * Multi-value converter that yields true only when the first bound value is false and the second
 * is true; converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.Map.Converters
{
    internal class ShowLiveIndicatorCheckBoxConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Needs at least two values, both boxed bools; fewer values or other types throw here.
            var isInTaskEditMode = (bool)values[0];
            var isCheckBoxChecked = (bool)values[1];

            return !isInTaskEditMode && isCheckBoxChecked;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
