using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.UI.Common.WPF.Controls
{
    /// <summary>
    /// Gives an enum target its value from a flag: while the flag is true the binding keeps the value its own fallback
    /// names; false gives the enum's zero value (WindowStartupLocation.Manual: the window places itself). One-way only;
    /// ConvertBack always throws.
    /// </summary>
    public sealed class EnumUntilFalseToBoolConverter : IValueConverter
    {
        public static EnumUntilFalseToBoolConverter Instance { get; } = new EnumUntilFalseToBoolConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool flag && !flag && targetType.IsEnum)
            {
                return Enum.ToObject(targetType, 0);
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
