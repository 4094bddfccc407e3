using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.UI.BindingConverters
{
    /// <summary>
    /// Simple converter that takes a boolean true or false and returns
    /// visible or collapsed based on the parameters specified (defaults to VISIBLE for TRUE)
    /// </summary>
    public class BoolToVisibleConverter : IValueConverter
    {
        public Visibility TrueValue { get; set; }

        public Visibility FalseValue { get; set; }

        /// <summary>
        /// TrueValue and FalseValue can be swapped in XAML to invert the mapping.
        /// </summary>
        public BoolToVisibleConverter()
        {
            // set defaults
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        /// <summary>
        /// From bool to visibility
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToBoolean treats null as false and throws on strings that are not "True" or
            // "False".
            var flag = System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            return flag ? TrueValue : FalseValue;
        }

        /// <summary>
        /// From visibility to a bool for TwoWay use
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a value equal to TrueValue maps back to true; any other Visibility, including
            // one that is not FalseValue, gives false.
            return TrueValue.Equals(value) ? true : false;
        }

    }

}
