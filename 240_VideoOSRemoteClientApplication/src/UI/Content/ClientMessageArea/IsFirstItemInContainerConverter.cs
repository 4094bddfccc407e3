using System;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    /// <summary>
    /// Converts a value that represents an item index to true for index 0 and false for all other values.
    /// </summary>
    public class IsFirstItemInContainerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws here on GetType; any non-int value counts as not first.
            if(value.GetType() != typeof(int))
                return false;

            var itemIndex = (int)value;

            // Index 0 is the top item, whose separator line is hidden.
            return itemIndex == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
