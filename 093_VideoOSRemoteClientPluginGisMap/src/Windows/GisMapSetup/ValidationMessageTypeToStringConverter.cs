/*
 * One-way binding converter that turns a ValidationMessageType into text using
 * FileBrowser.GetErrorMessage. Null stays null, and converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup;
public class ValidationMessageTypeToStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value != null)
        {
            return Utils.FileBrowser.GetErrorMessage((ValidationMessageType)value);
        }

        return null;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
