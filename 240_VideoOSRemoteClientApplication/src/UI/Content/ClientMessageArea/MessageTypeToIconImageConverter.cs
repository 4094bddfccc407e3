/*
 * Maps a MessageType value to an icon image resource for the client message area, looking each
 * image up by key from the application's main window; None and Task share the information icon,
 * and binding is one-way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    public class MessageTypeToIconImageConverter: MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Returning this instance lets XAML use the converter inline as a markup extension,
        /// without declaring it as a resource first.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var messageType = (MessageType) value;
            // TryFindResource searches from the main window upward and returns null when the key
            // is missing, so a missing image shows no icon instead of throwing.
            FrameworkElement first = System.Windows.Application.Current.MainWindow;
            switch (messageType)
            {                
                case MessageType.Error:
                    return first.TryFindResource("ImgInformationBarErrorImage");
                case MessageType.Warning:
                    return first.TryFindResource("ImgInformationBarWarningImage");

                case MessageType.Confirmation:
                    return first.TryFindResource("ImgInformationBarConfirmationImage");

                case MessageType.None:
                case MessageType.Task:
                    return first.TryFindResource("ImgInformationBarInformationImage");
                // A MessageType value outside the listed cases yields null, which leaves the image
                // empty.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
