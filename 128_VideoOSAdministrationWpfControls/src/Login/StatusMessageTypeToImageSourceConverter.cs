/*
 * One-way binding converter from StatusMessageType to an icon. None, null and unlisted values give
 * no image. Warning and Error load a new embedded image on each call, and ConvertBack throws.
 */
using System;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls.Login
{
    public class StatusMessageTypeToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The unboxing cast throws if value is not a StatusMessageType.
                StatusMessageType statusMessageType = (StatusMessageType)value;
                switch (statusMessageType)
                {
                    case StatusMessageType.None:
                        return null;
                    case StatusMessageType.Warning:
                        return Util.LoadImage("Login.resources.Alert or Warning 1 16 n p.png");
                    case StatusMessageType.Error:
                        return Util.LoadImage("Login.resources.Error.png");
                    default:
                        break;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
