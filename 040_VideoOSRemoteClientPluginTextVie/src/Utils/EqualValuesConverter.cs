using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.TextViewItem.Utils
{
    /// <summary>
    /// True while the two bound values are equal, such as a value and the Tag of the button that stands for it. One-way only.
    /// </summary>
    public class EqualValuesConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Length == 2 && Equals(values[0], values[1]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
