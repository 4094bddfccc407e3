using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    /// <summary>
    /// Tells whether the bound TokenSymbolsFlags value holds the flag given as the parameter. The
    /// bindings that use this are OneWay: SetFlagCommand changes the value.
    /// </summary>
    public class TokenSymbolsFlagToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is TokenSymbolsFlags symbols && parameter is TokenSymbolsFlags flag && symbols.HasFlag(flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
