/*
 * Converts a message type into a marker brush taken from the main window's resources, so the
 * colors follow whatever brushes those resources define.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Markup;
using VideoOS.RemoteClient.Application.Controllers;
using Strings = VideoOS.RemoteClient.Application.Data.Export.resources.Strings;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    /// <summary>
    /// Converts the message type to a color
    /// </summary>
    public class MessageTypeToColorMarkerBrushConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Returning itself lets XAML use the converter inline as a markup extension, without
        /// declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast requires a MessageType value. A null value throws here, and nothing in this
            // method catches it.
            var messageType = (MessageType)value;
            FrameworkElement mainWindow = System.Windows.Application.Current.MainWindow;
            switch (messageType)
            {
                case MessageType.Error:
                    // FindResource throws if the key is missing from the main window and
                    // application resources, and the cast expects a SolidColorBrush.
                    return (SolidColorBrush)mainWindow.FindResource("ScNotificationAreaErrorMarkerBrush");
                case MessageType.Warning:
                    return (SolidColorBrush)mainWindow.FindResource("ScNotificationAreaWarningMarkerBrush");
                case MessageType.Confirmation:
                    return (SolidColorBrush)mainWindow.FindResource("ScNotificationAreaConfirmationMarkerBrush");
                // Task and any undefined value share the None brush.
                case MessageType.None:
                case MessageType.Task:
                default:
                    return (SolidColorBrush)mainWindow.FindResource("ScNotificationAreaNoneMarkerBrush");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one way only; binding back throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
