/*
 * Turns an export message's ButtonType into the Visibility of one button, named by the converter
 * parameter, so a single converter can serve both the Details and the Cancel button.
 */
using System;
using System.Windows;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport;



namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
     public class AccessControlButtonTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a ButtonType gives Hidden, and a null value throws here
            // because GetType is called on it. For example, ButtonType.Details with parameter
            // "Cancel" falls through the switch to Hidden, while with "Details" it gives Visible.
            if (value.GetType() == typeof(ExportClientMessage.ButtonType))
            {
                var buttonType = (ExportClientMessage.ButtonType)value;

                switch (buttonType)
                {
                    case ExportClientMessage.ButtonType.None:
                        // Hidden, unlike Collapsed, keeps the button's layout space.
                        return Visibility.Hidden;

                    case ExportClientMessage.ButtonType.Details:
                        if (parameter.ToString() == "Details")
                        {
                            return Visibility.Visible;
                        }
                        break;

                    case ExportClientMessage.ButtonType.Cancel:
                        if (parameter.ToString() == "Cancel")
                        {
                            return Visibility.Visible;
                        }
                        break;
                }
            }

            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
