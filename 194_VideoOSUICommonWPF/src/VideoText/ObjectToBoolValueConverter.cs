/*
 * Binding converter that turns a null source value into false and any other value into true; the
 * back direction throws NotSupportedException, so it suits only one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.UI.Common.WPF.VideoText
{
    internal sealed class ObjectToBoolValueConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return null;
            }
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
