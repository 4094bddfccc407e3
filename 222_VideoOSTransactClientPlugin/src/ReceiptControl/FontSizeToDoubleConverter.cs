using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    /// <summary>
    /// Shows a receipt FontSize as the list's font size: the enum value is the point size.
    /// </summary>
    public class FontSizeToDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)(int)(FontSize)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
