/*
 * Binding converter that shows an integer SRID as text, with -1 meaning no value. -1 is shown as
 * an empty string, and blank or non-numeric text converts back to -1.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup;

public class TextSridConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Any other value is returned unchanged as the boxed int.
        int valueAsInt = (int)value;
        return (valueAsInt == -1) ? "" : value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return (value is string valueAsString && !string.IsNullOrWhiteSpace(valueAsString) && int.TryParse(valueAsString, out int valueAsInt))
            ? valueAsInt
            : -1;
    }
}
